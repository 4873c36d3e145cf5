/*
 * Handles login with email and password or through Facebook, and offers a password reset after a
 * failed attempt. Field borders are coloured on every edit, but the fields shake only on a login
 * attempt or when a login is refused. When the shake after a refused login ends, the reset
 * controls appear. OnLoginResponse subscribes to the user manager just before each login call and
 * unsubscribes on the first response it gets, so each attempt is handled once. A response that
 * names a Facebook account sends the flow into the Facebook login, which then checks registration
 * and either goes to user creation or logs in with the access token.
 */
using Braravex.Core.UI;
using Braravex.Extensions;
using Braravex.Utility.Validation;
using System.Collections.Generic;
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Braravex.SUG.Networking;
using Braravex.SUG.Systems;
using Braravex.Core;
using Braravex.SUG.Constants;
using Braravex.SUG;


namespace Braravex.SOLBEVAN
{
  public class PnlLogin : UIPanel
  {
    private InputField inputFieldEmail;
    private InputField inputFieldPassword;
    private Button btnLogin;

    private SUGUserManagementSystem userManager;
    private FacebookIntegrationSystem facebookManager;

    private RectTransform pnlResetPassword;
    private Button btnResetPassword;
    private Text txtResetMessage;

    /// <summary>
    /// Holds the password field's shake tween from the last validation that shook, or null. A
    /// refused login chains the reset-password display onto its completion.
    /// </summary>
    private Tweener tweener;

    private bool needsValidation;

    public override void Init()
    {
      base.Init();

      userManager = Main.GetSystem<SUGUserManagementSystem>();
      facebookManager = Main.Controller.GetSystem<FacebookIntegrationSystem>();

      Button btnLoginFb = this.FindComponent<Button>("BtnFacebookLogin");
      btnLoginFb.onClick.AddListener(OnFacebookLoginTriggered);
      btnLogin = this.FindComponent<Button>("BtnLogin");
      btnLogin.onClick.AddListener(OnLoginTriggered);
      Button btnRegistration = this.FindComponent<Button>("BtnRegister");
      btnRegistration.onClick.AddListener(() =>
      {
        Main.GetSystem<GameStateSystem>().Fire(SUGGameStateTriggers.ON_GOTO_CREATE_USER);
      });

      inputFieldEmail = this.FindComponent<InputField>("InpEmail");
      // Both fields revalidate on every edit without shaking, so the borders follow the input as
      // it is typed.
      inputFieldEmail.onValueChanged.AddListener(OnFieldValueChanged);
      inputFieldPassword = this.FindComponent<InputField>("InpPassword");
      inputFieldPassword.onValueChanged.AddListener(OnFieldValueChanged);

      pnlResetPassword = this.FindComponent<RectTransform>("PnlResetPassword");
      // The reset panel, its button and its message all start hidden. They are only shown after a
      // refused login.
      pnlResetPassword.gameObject.SetActive(false);
      btnResetPassword = this.FindComponent<Button>("BtnResetPassword");
      btnResetPassword.onClick.AddListener(OnResetPasswordTriggered);
      btnResetPassword.gameObject.SetActive(false);

      txtResetMessage = this.FindComponent<Text>("TxtResetMessage");
      txtResetMessage.gameObject.SetActive(false);
    }

    /// <summary>
    /// True enables the button; false disables it and greys it out.
    /// </summary>
    void SetLoginButtonEnabled(bool enabled)
    {
      // Turning off the Button component makes it ignore clicks. The grey colours only show that
      // state.
      btnLogin.enabled = enabled;
      
      Image imgBorder = btnLogin.transform.FindComponent<Image>("ImgBorder");
      Text txtLabel = btnLogin.transform.FindComponent<Text>("TxtLabel");

      if (enabled)
      {
        imgBorder.color = Color.black;
        txtLabel.color = Color.black;
      }
      else
      {
        imgBorder.color = Color.grey;
        txtLabel.color = Color.grey;
      }
    }

    private void OnResetPasswordTriggered()
    {
      // The reset request uses the email field as it stands and the current I2 language code.
      userManager.ResetPassword(
        inputFieldEmail.text,
        I2.Loc.LocalizationManager.CurrentLanguageCode,
        OnResetSuccessful,
        onResetFailed
        );
    }

    /// <summary>
    /// Any exception shows the user/password error term through the Localize component, in place of
    /// the reset button.
    /// </summary>
    private void onResetFailed(System.Exception response)
    {
      btnResetPassword.gameObject.SetActive(false);

      txtResetMessage.gameObject.SetActive(true);
      txtResetMessage.GetComponent<I2.Loc.Localize>().SetTerm(SOLBEVANLoc._0_2_ERROR_USERPW.Key);
    }

    private void OnResetSuccessful(SimpleResponse response)
    {
      btnResetPassword.gameObject.SetActive(false);

      txtResetMessage.gameObject.SetActive(true);
      // Only these response codes set the message text.
      if (response.Response == Response.SUCCESS)
      {
        txtResetMessage.text = SOLBEVANLoc._BODY_CONFIRM_PW.GetTranslation();
      }
      else if(response.Response == Response.UNKNOWN_USER || response.Response == Response.INCORRECT_PARAMETERS)
      {
        txtResetMessage.text = SOLBEVANLoc._0_2_ERROR_USERPW.GetTranslation();
      }
    }

    private void OnLoginTriggered()
    {
      // The login runs only if both fields are valid. Otherwise ValidateFields shakes them,
      // because shakeOnInvalid is true.
      if (ValidateFields(true, true))
      {
        HideResetPassword();
        SetLoginButtonEnabled(false);
        // The button is disabled and the handler subscribed before Login is called, so a response
        // that arrives at once is still caught.
        userManager.OnLoginResponse += OnLoginResponse;
        userManager.Login(new SUGLoginData(inputFieldEmail.text, inputFieldPassword.text));
      }
    }

    void OnLoginResponse(LoginResponse response)
    {
      // The handler unsubscribes first, so each Login call is handled by exactly one response.
      userManager.OnLoginResponse -= OnLoginResponse;

      if (response.Response == Response.SUCCESS)
      {
        OnLoginSuccessful();
      }
      else if (response.Response == Response.FAILURE)
      {
        // Wrong password
        ValidateFields(false, true);

        if (tweener != null)
        {
          // Show password reset on shake complete
          tweener.OnComplete(ShowResetPassword);
        }

      }
      else if (response.Response == Response.FB_ACCOUNT)
      {
        // The account is a Facebook one, so the same login is retried through Facebook.
        OnFacebookLoginTriggered();
      }

      // This is a separate if, not part of the chain above. Only GENERIC_ERROR is logged.
      if (response.Response == Response.GENERIC_ERROR)
      {
        Debug.Log("Error: " + response.Error);
      }

      // The button is re-enabled after every response, including success.
      SetLoginButtonEnabled(true);
    }

    private void OnFieldValueChanged(string value)
    {
      ValidateFields(true, false);
    }

    // Only show shake animation on login attempt
    private bool ValidateFields(bool overrideValidValue = true, bool shakeOnInvalid = true)
    {
      bool passwordValid = ValidationUtility.IsPasswordValid(inputFieldPassword.text);
      UpdateInputField(inputFieldPassword, passwordValid && overrideValidValue);

      bool emailValid = ValidationUtility.IsEmailAddressValid(inputFieldEmail.text);
      UpdateInputField(inputFieldEmail, emailValid && overrideValidValue);

      bool allValid = emailValid && passwordValid;

      if (!allValid && shakeOnInvalid || overrideValidValue == false)
      {
        // Shake fields
        inputFieldEmail.transform.DOShakePosition(0.5f, new Vector3(40, 0, 0), 15, 0, false);
        tweener = inputFieldPassword.transform.DOShakePosition(0.5f, new Vector3(40, 0, 0), 15, 0, false);
      }
      else
      {
        // Clearing the tweener keeps a refused login from chaining onto a shake from an older
        // validation.
        tweener = null;
      }

      return allValid;
    }

    private void ShowResetPassword()
    {
      pnlResetPassword.gameObject.SetActive(true);
      btnResetPassword.gameObject.SetActive(true);
    }

    private void HideResetPassword()
    {
      pnlResetPassword.gameObject.SetActive(false);
      btnResetPassword.gameObject.SetActive(false);
      txtResetMessage.gameObject.SetActive(false);
    }

    private void OnFacebookLoginTriggered()
    {
      HideResetPassword();
      // Only the success callback is passed. On that path, the next step starts only when the
      // Facebook login succeeds.
      facebookManager.LoginWithReadPermissions(new List<string>() { "public_profile", "email", "user_friends" }, OnFacebookLoginSuccessful);
    }

    private void OnFacebookLoginSuccessful()
    {
      Facebook.Unity.AccessToken accessToken = facebookManager.AccessToken;
      // The registration check sends the Facebook user id and the email known to the Facebook
      // system.
      userManager.IsFBRegistered(accessToken.UserId, facebookManager.Email, IsFBRegisteredResponse);
    }

    private void OnLoginSuccessful()
    {
      Main.GetSystem<GameStateSystem>().Fire(SUGGameStateTriggers.ON_GOTO_PARENT_MENU);
    }

    private void IsFBRegisteredResponse(IsFBRegisteredResponse data)
    {
      // With no account, or with a regular email account, the user is sent to user creation
      // instead of being logged in.
      if (data.Response == Response.NO_ACCOUNT
        || data.Response == Response.REGULAR_ACCOUNT)
      {
        Main.GetSystem<GameStateSystem>().Fire(SUGGameStateTriggers.ON_GOTO_CREATE_USER);
      }
      else if (data.Response == Response.FB_ACCOUNT)
      {
        // Same subscribe-then-login pattern as the email path, with the Facebook user id and token
        // in place of credentials.
        userManager.OnLoginResponse += OnLoginResponse;
        userManager.Login(facebookManager.AccessToken.UserId, facebookManager.AccessToken.TokenString);
      }
    }

    private void UpdateInputField(InputField inputField, bool IsInputValid)
    {
      // Each input field is expected to have a child named ImgBorder. Its colour shows the
      // validity state.
      Image img = inputField.transform.FindComponent<Image>("ImgBorder");
      if (IsInputValid)
      {
        img.color = Constant.Colors.VALID_FIELD;
      }
      else 
      {
        img.color = Constant.Colors.INVALID_FIELD;
      }          
    }

    public override void Show()
    {
      // Stored credentials are written into the fields and validated before the panel shows, so
      // invalid stored values appear red and shaking.
      if (userManager.LoginData != null)
      {
        inputFieldEmail.text = userManager.LoginData.Email;
        inputFieldPassword.text = userManager.LoginData.Password;
        
        ValidateFields(true, true);
      }

      base.Show();
    }

    public override void Hide()
    {
      base.Hide();
    }

    public override void UpdateView()
    {
      base.UpdateView();
    }
  }

}
