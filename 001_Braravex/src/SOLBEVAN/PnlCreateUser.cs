/*
 * Drives an account sign-up form in which each named input field is tied to a validation rule.
 * Every text change re-runs that rule, records the result per field, stores the text of valid
 * fields by field name and recolors the field's border. A press on proceed checks the whole form
 * plus the terms toggle and gathers the tournament toggles. When everything passes, it saves
 * persistent settings and registers either with a password or with a Facebook access token that
 * OnFacebookDataReceived may have supplied earlier. A successful registration subscribes to the
 * login response, logs in, and fires the proceed trigger once login answers, while ResetForm
 * clears the token and all fields when the back event is raised.
 */
using Braravex.Core;
using Braravex.Core.UI;
using Braravex.Extensions;
using Braravex.Utility.Validation;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Braravex.Unity.Engine;
using Braravex.Unity.Engine.Localization;
using DG.Tweening;
using UnityEngine.Events;
using Facebook.Unity;
using I2.Loc;
using Braravex.SUG.Networking;
using Braravex.SUG.Constants;
using Braravex.SUG.Systems;
using Braravex.SUG;

namespace Braravex.SOLBEVAN
{
	public class PnlCreateUser : UIPanel
	{
		/// <summary>
		/// Joins the day, month and year parts into the single birthday text and is also handed to
		/// the birthday validator, so both sides use the same character.
		/// </summary>
		private const char DATE_SEPARATOR = '.';
		private InputField dateDay,
			dateMonth,
			dateYear,
			birthDate;
		private Button btnProceed;
		private GameStateSystem gameStateSystem;
		private SUGUserManagementSystem userManager;

		/// <summary>
		/// The validation lambdas below sit in a field initializer, which cannot reach instance
		/// members, so they keep the last password and email text here; as static fields these are
		/// shared by every instance of the panel.
		/// </summary>
		private static string emailText;
		private static string passwordText;
        /// <summary>
        /// Each name must match the GameObject name of an input field under this panel; it is used
        /// both to find the field and as the key into inputNameResultMap.
        /// </summary>
        private static readonly string InpUser = "InpUser";
        private static readonly string InpPassword= "InpPassword";
        private static readonly string InpPasswordConfirm= "InpPasswordConfirm";
        private static readonly string InpName = "InpName";
        private static readonly string InpSurname = "InpSurname";
        private static readonly string InpEmail = "InpEmail";
        private static readonly string InpEmailConfirm= "InpEmailConfirm";
        private static readonly string InpMobileNumber = "InpMobileNumber";
        private static readonly string InpBirthday = "InpBirthday";


        /// <summary>
        /// Pairs a field name with its validator and an optional error text; a null errorMessage
        /// means the shared error label is left untouched when that field changes.
        /// </summary>
        internal struct InputFieldConfig
		{
			public readonly string name;
			public readonly Func<InputField, string, bool> validationFunction;
			public readonly LocalizationKey errorMessage;

			public InputFieldConfig(string name, Func<InputField, string, bool> validationFunction, LocalizationKey errorMessage = null)
			{
				this.name = name;
				this.validationFunction = validationFunction;
				this.errorMessage = errorMessage;
			}
		}

		/// <summary>
		/// The password and email validators record their text in the static fields, and the
		/// confirm validators compare against that recorded text.
		/// </summary>
		private InputFieldConfig[] inputFieldConfigs = new InputFieldConfig[]
		{
            new InputFieldConfig(InpUser, (InputField input, string text) => ValidationUtility.IsStringLengthValid(text, 3, 10), SOLBEVANLoc._ERROR_USER ),
			    new InputFieldConfig(InpPassword, (InputField input, string text) =>
				{
					// Recorded before the rule is checked, so the confirm field compares against
					// the latest typed password even when that password fails the rule.
					passwordText = text;
					return ValidationUtility.IsPasswordValid(text, 5, 25);
				}, SOLBEVANLoc._ERROR_PASSWORD ),
			        new InputFieldConfig(InpPasswordConfirm, (InputField input, string text) =>
            {
					// The confirm field is checked again when its own text or the password changes.
					return (passwordText == text) && ValidationUtility.IsPasswordValid(text, 5, 25);
            } ),
				        new InputFieldConfig(InpName, (InputField input, string text) => ValidationUtility.IsStringLengthValid(text, 2, 30)),
				            new InputFieldConfig(InpSurname, (InputField input, string text) => ValidationUtility.IsStringLengthValid(text, 2, 30)),
				                new InputFieldConfig(InpEmail, (InputField input, string text) =>
				                {
					// Stored even when the address is malformed; the email confirmation only
					// checks equality with this text, not the address format.
					emailText = text;
					return ValidationUtility.IsEmailAddressValid(text);
				}),
				                    new InputFieldConfig(InpEmailConfirm, (InputField input, string text) => emailText == text),
				                        new InputFieldConfig(InpMobileNumber, (InputField input, string text) => ValidationUtility.IsStringLengthValid(text, 2, 30)),
				                            new InputFieldConfig(InpBirthday, (InputField input, string text) => ValidationUtility.IsValidBirthday(text, DATE_SEPARATOR, 18))
        };

        /// <summary>
        /// Latest validation result of each registered field, false until its first change; its
        /// keys are exactly the fields the form check covers.
        /// </summary>
        private Dictionary<InputField, bool> inputValidationMap = new Dictionary<InputField, bool>();
        /// <summary>
        /// Field name to the last text that passed validation; a field that later turns invalid
        /// keeps its older valid text here, and registration and login read their values from this
        /// map.
        /// </summary>
        private Dictionary<string, string> inputNameResultMap = new Dictionary<string, string>();


		private SUGPersistentDataSystem persistentDataSys;
		private Braravex.SUG.Persistency.PersistentData persistentData;
		private ScrollRect scrollView;

		private Toggle tglButtonHandLeft, tglButtonHandRight;
		private List<Toggle> btnsHand;

		private Text txtFeedback;
		private Text txtErrorMessage;

		/// <summary>
		/// Non-null once Facebook data has arrived; password fields are then hidden and left out of
		/// the form check, and registration uses the token instead of a password until ResetForm
		/// clears it.
		/// </summary>
		private AccessToken accessToken;

		public override void Init()
		{
			base.Init();

			gameStateSystem = Main.GetSystem<GameStateSystem>();
			userManager = Main.GetSystem<SUGUserManagementSystem>();
			persistentDataSys = Main.GetSystem<SUGPersistentDataSystem>();
			// Edited in memory by the hand toggles and the tournament selection; this panel writes
			// it out only through Save on a valid submit.
			persistentData = persistentDataSys.GetData();
			scrollView = FindComponent<ScrollRect>("PnlScrollView");
			txtFeedback = FindComponent<Text>("TxtFeedback");
			txtErrorMessage = FindComponent<Text>("TxtErrorMessage");

			// Get reference to the proceed button
			btnProceed = FindComponent<Button>("BtnProceed");
			btnProceed.onClick.AddListener(OnProceedButtonTriggered);

			// Date
			dateDay = FindComponent<InputField>("InpBirthdayDay");
			dateMonth = FindComponent<InputField>("InpBirthdayMonth");
			dateYear = FindComponent<InputField>("InpBirthdayYear");
			birthDate = FindComponent<InputField>("InpBirthday");

			// Listen to input value changes and update the respective birthday input field
			dateDay.onValueChanged.AddListener((string text) => UpdateDate());
			dateMonth.onValueChanged.AddListener((string text) => UpdateDate());
			dateYear.onValueChanged.AddListener((string text) => UpdateDate());

			// Setup terms button
			var btnTerms = FindComponent<Button>("BtnTerms");
			btnTerms.onClick.AddListener(() => gameStateSystem.Fire(SUGGameStateTriggers.ON_GOTO_TERMS));

			// A field whose lookup throws is skipped, so it gets no validator and is not part of
			// the form check.
			foreach (var config in inputFieldConfigs)
			{
                try
                {
                    var inputField = FindComponent<InputField>(config.name);

                    RegisterInputField(inputField, config.validationFunction, config.errorMessage);
                }
				catch
				{
                    //if the component can't be found, do nothing
				}
			}

			// A confirmation compares against the field it repeats, so a typed confirmation is
			// checked again whenever that field changes.
			foreach (var names in new[] { new[] { InpPassword, InpPasswordConfirm }, new[] { InpEmail, InpEmailConfirm } })
			{
				// Runs after the registration loop, so each confirmation listener is added after
				// the primary field's own validator; a password change therefore first stores
				// passwordText and then re-runs the confirm check against it. An empty
				// confirmation is not re-validated.
				var primary = inputValidationMap.Keys.FirstOrDefault(input => input.name == names[0]);
				var confirm = inputValidationMap.Keys.FirstOrDefault(input => input.name == names[1]);
				if (primary != null && confirm != null)
					primary.onValueChanged.AddListener((string text) => { if (confirm.text != string.Empty) confirm.onValueChanged.Invoke(confirm.text); });
			}

			tglButtonHandLeft = FindComponent<Toggle>("TglButtonHandLeft");
			tglButtonHandRight = FindComponent<Toggle>("TglButtonHandRight");
            btnsHand = new List<Toggle>
            {
                tglButtonHandLeft,
                tglButtonHandRight
            };

			tglButtonHandLeft.onValueChanged.AddListener(HandleOnTglButtonHandLeft);
			tglButtonHandRight.onValueChanged.AddListener(HandleOnTglButtonHandRight);

			Main.GetSystem<FacebookIntegrationSystem>().OnFacebookDataReceived +=
				OnFacebookDataReceived;

			// The cast throws if the registered GameStateSystem is not a SUGGameStateSystem.
			var sugGameStateSystem = (SUGGameStateSystem)Main.GetSystem<GameStateSystem>();
			sugGameStateSystem.OnBackFromRootCreateUser += ResetForm;
		}

		private void HandleOnTglButtonHandLeft(bool onOff)
		{
			// Equals onOff: left on stores left-handed, left off stores right-handed.
			var isLeftHanded = true && onOff;
			UpdateHandSetting(isLeftHanded);
		}

		private void HandleOnTglButtonHandRight(bool onOff)
		{
			// Equals !onOff: right on stores false, right off stores true, so switching either
			// toggle off stores the other hand.
			var  isLeftHanded = false || !onOff;
			UpdateHandSetting(isLeftHanded);
		}

		private void UpdateHandSetting(bool isLeftHanded)
		{
            persistentData.PlayerSettings.isLeftHanded = isLeftHanded;

		}

		/// <summary>
		/// Updates the birthdate field with the values of the day, month and year fields.
		/// </summary>
		private void UpdateDate()
		{
			// E.g. day "5", month "3", year "1990" gives "5.3.1990"; empty parts still leave their
			// separators, so all-empty gives "..". Setting birthDate.text raises its change event,
			// which runs the birthday validator.
			var date = dateDay.text + DATE_SEPARATOR + dateMonth.text + DATE_SEPARATOR + dateYear.text;

			birthDate.text = date;
		}

		/// <summary>
		/// Handles a click on the button to proceed with the account creation
		/// </summary>
		private void OnProceedButtonTriggered()
        {
			// Gets a flag whether all fields are valid and sets up error indicators
			bool isValid = UpdateAndCheckValidationState();

			// The full check colors every field, counts empty ones as invalid, requires the terms
			// toggle and scrolls up on failure; its per-field calls also set txtFeedback, which is
			// overwritten here.
			if (!isValid)
            {
                var localizationKey = new LocalizationKey("GENERATED_Exportable/0_3_ERROR_FIELDS");
				txtFeedback.text = localizationKey.GetTranslation();
			}
			else
			{
				txtFeedback.text = string.Empty;
			}

			// Ids are appended in toggle check order, not sorted: with Genf and Basel on the
			// result is "3_1" once the trailing underscore is trimmed, and with none on it is an
			// empty string.
			var tournamentPreferences = "";
            var tournamentsSelected = new List<int>();


			if (FindComponent<Toggle>("TglZurich").isOn)
			{
				tournamentPreferences += 0 + "_";
                tournamentsSelected.Add(0);
			}
			
			if (FindComponent<Toggle>("TglGenf").isOn)
			{
				tournamentPreferences += 3 + "_";
                tournamentsSelected.Add(3);
			}
			
			if (FindComponent<Toggle>("TglLugano").isOn)
			{
				tournamentPreferences += 2 + "_";
                tournamentsSelected.Add(2);
			}

			if (FindComponent<Toggle>("TglBasel").isOn)
			{
				tournamentPreferences += 1 + "_";
                tournamentsSelected.Add(1);
			}


			tournamentPreferences = tournamentPreferences.TrimEnd('_');
               

			// Set whether or not the form is valid, but written to storage only by the Save below.
			persistentData.PlayerSettings.subscribedToTournaments = tournamentsSelected.ToArray();



			// Check validation state of all inputs
			if (isValid)
			{
				persistentDataSys.Save();

				// Name, surname and operating system are URL-escaped before sending; the other
				// values go as stored in inputNameResultMap, which must hold every key read here.
				if(accessToken != null)
				{
					userManager.FBRegister(inputNameResultMap[InpUser], inputNameResultMap[InpEmail], accessToken.UserId,
						accessToken.TokenString, WWW.EscapeURL(inputNameResultMap[InpName]), WWW.EscapeURL(inputNameResultMap[InpSurname]),
						inputNameResultMap[InpMobileNumber], inputNameResultMap[InpBirthday], tournamentPreferences,
                        LocalizationManager.CurrentLanguageCode, WWW.EscapeURL(SystemInfo.operatingSystem), OnFBRegisterResponse);
				}
				else
				{
					userManager.Register(inputNameResultMap[InpUser], inputNameResultMap[InpEmail], inputNameResultMap[InpPassword],
						WWW.EscapeURL(inputNameResultMap[InpName]), WWW.EscapeURL(inputNameResultMap[InpSurname]),
						inputNameResultMap[InpMobileNumber], inputNameResultMap[InpBirthday], tournamentPreferences,
						LocalizationManager.CurrentLanguageCode, WWW.EscapeURL(SystemInfo.operatingSystem), OnRegisterResponse);
				}
			}
		}

        /// <summary>
        /// Sets feedback only for a taken name or email and for generic or parameter errors; any
        /// other response leaves txtFeedback as it was.
        /// </summary>
        private void HandleServerResponse(RegisterResponse response)
        {
            if (response.Response == Braravex.SUG.Networking.Response.USERNAME_OR_EMAIL_TAKEN)
            {
                var localizationKey = new LocalizationKey("GENERATED_Exportable/0_3_ERROR_USER_EXISTS");
                txtFeedback.text = localizationKey.GetTranslation();
            }

            if (response.Response == Braravex.SUG.Networking.Response.GENERIC_ERROR || response.Response == Braravex.SUG.Networking.Response.INCORRECT_PARAMETERS)
            {
                var localizationKey = new LocalizationKey("GENERATED_Exportable/0_3_ERROR_SERVER");
                txtFeedback.text = localizationKey.GetTranslation();
            }
        }

        private void OnRegisterResponse(RegisterResponse response)
        {
            HandleServerResponse(response);

            // Let server do a login
            if (response.Response == Braravex.SUG.Networking.Response.ACCOUNT_CREATED)
            {
                // Subscribed before Login runs; OnLoginComplete unsubscribes itself on the first
                // response it receives.
                userManager.OnLoginResponse += OnLoginComplete;
                // Logs in with the email and password that last passed validation.
                userManager.Login(new SUGLoginData(inputNameResultMap[InpEmail], inputNameResultMap[InpPassword]));
            }
        }

        private void OnFBRegisterResponse (RegisterResponse response)
        {
        	HandleServerResponse(response);

        	// Let server do a login
        	if (response.Response == Braravex.SUG.Networking.Response.ACCOUNT_CREATED || response.Response == Braravex.SUG.Networking.Response.ACCOUNT_MERGED)
        	{
        		// A merged account counts as success as well as a new one; login uses the Facebook
        		// user id and token instead of a password.
        		userManager.OnLoginResponse += OnLoginComplete;
        		userManager.Login(accessToken.UserId, accessToken.TokenString);
        	}
        }

        /// <summary>
        /// Fires the proceed trigger whatever the login response contains.
        /// </summary>
        private void OnLoginComplete(LoginResponse response)
        {
            // Remove the lister again
            userManager.OnLoginResponse -= OnLoginComplete;
            gameStateSystem.Fire(SUGGameStateTriggers.ON_PROCEED);
		}

		/// <summary>
		/// Registers a textField component with its validation function and its default error text.
		/// </summary>
		/// <param name="input">The InputFiel compoment reference.</param>
		/// <param name="validationFunction">The function that applied the validation logic to the input field text.</param>
		/// <param name="errorMessage">Error message.</param>
		private void RegisterInputField(InputField input, Func<InputField, string, bool> validationFunction, LocalizationKey errorMessage)
		{
			// The guard stops a field from getting a second validator listener if it is registered
			// twice; the first registration wins.
			if (!inputValidationMap.ContainsKey(input))
			{
				// Mark field as invalid initially
				inputValidationMap.Add(input, false);

				// Every change, typed or set from code, runs the validator, stores its result,
				// updates the shared error label and then refreshes the field's color and stored
				// text.
				input.onValueChanged.AddListener((string validationString) =>
				{
					// Apply validation function
					var isValid = validationFunction(input, validationString);

					// Save validation state
					inputValidationMap[input] = isValid;

					// One label serves all fields, so it shows the outcome of the last changed
					// field that has a message; a valid change there clears the label even while
					// another field is still invalid.
					if (errorMessage != null)
					{
						if (!isValid)
						{
							txtErrorMessage.text = errorMessage.GetTranslation();
						}
						else
						{
							txtErrorMessage.text = null;
						}
					}

					OnInputValueChanged(input);
				});
			}
		}

		/// <summary>
		/// Reads the field's stored result, copies its text into inputNameResultMap when valid,
		/// refreshes the form-level feedback and colors the field's borders.
		/// </summary>
		private void OnInputValueChanged(InputField input)
		{
			var isValid = false;

			if (inputValidationMap[input])
			{
				var inputName = input.name;

				if (inputNameResultMap.ContainsKey(inputName))
				{
					inputNameResultMap[inputName] = input.text;	
				}
				else
				{
					inputNameResultMap.Add(inputName, input.text);
				}

				isValid = true;
			}
			else
			{
				isValid = false;
			}

			// Called with colorizing off, so it does not call back into this method; empty fields
			// are skipped and the terms toggle is not required, so only fields already filled in
			// can raise the error text.
			if (UpdateAndCheckValidationState(false, true, false))
			{
				txtFeedback.text = string.Empty;
			}
			else
			{
				var localizationKey = new LocalizationKey("GENERATED_Exportable/0_3_ERROR_FIELDS");
				txtFeedback.text = localizationKey.GetTranslation();
			}

			// Every child image named ImgBorder under the field gets the color.
			var list = input.transform.FindComponents<Image>("ImgBorder");

			for (int i = 0; i < list.Length; i++)
			{
				ChangeValidationColor(list[i], isValid);
			}
		}

		private void ChangeValidationColor(Image image, bool isValid)
		{
			if (isValid)
			{
				image.color = Constant.Colors.VALID_FIELD;
			}
			else
			{
				image.color = Constant.Colors.INVALID_FIELD;
			}
		}

		/// <summary>
		/// Scrolls to the top with a little overscroll to indicate invalid fields
		/// </summary>
		private void ScrollToTop()
		{
			// Tweens the scroll position to 0.95 over one second; in a ScrollRect a normalized
			// vertical position of 1 is the top.
			DOTween.To(() => scrollView.verticalNormalizedPosition, (float x) => scrollView.verticalNormalizedPosition = x, 0.95f, 1);
		}

		/// <summary>
		/// Checks the validationMap to determine the validation state of the entire form.
		/// </summary>
		/// <returns><c>true</c>, if all fields are valid, <c>false</c> otherwise.</returns>
		/// <param name="colorizeInputFields">If set to <c>true</c>, will colorize the input fields to visualize the validation state.</param>
		/// <param name="ignoreEmpty">If set to <c>true</c> will treat empty fields as valid.</param>
		/// <param name="scrollToTop">If set to <c>true</c> will scroll to the top if some fields are invalid.</param>
		private bool UpdateAndCheckValidationState(bool colorizeInputFields = true, bool ignoreEmpty = false,
			bool scrollToTop = true)
		{
			// Starts true and is ANDed with each counted field's result, so one invalid field
			// fails the form.
			bool isValid = true;

			foreach (var kv in inputValidationMap)
			{
				if (colorizeInputFields)
				{
					// While a token is set the hidden password fields are neither recolored nor
					// counted. OnInputValueChanged only reads inputValidationMap, so calling it
					// during this enumeration leaves the map unchanged.
					if (accessToken != null && kv.Key.name != InpPassword && kv.Key.name != InpPasswordConfirm)
					{
						OnInputValueChanged(kv.Key);
					}
					else if(accessToken == null)
					{
						OnInputValueChanged(kv.Key);
					}
				}

				// Used by the per-change check so untouched fields do not fail the form.
				if (ignoreEmpty && kv.Key.text == string.Empty)
				{
					continue;
				}

				// Example: with a token, an empty password field stored as false does not affect
				// the result.
				if (accessToken != null && kv.Key.name != InpPassword && kv.Key.name != InpPasswordConfirm)
				{
					isValid &= kv.Value;
				}
				else if(accessToken == null)
				{
					isValid &= kv.Value;
				}
			}

			if (!isValid && scrollToTop)
			{
				ScrollToTop();
			}

			var tglTerms = FindComponent<Toggle>("TglTerms");
			var termsIsOn = tglTerms.isOn;
            var imgBorder = tglTerms.transform.FindComponent<Image>("ImgBorder");

            if (colorizeInputFields)
            {
                ChangeValidationColor(imgBorder, termsIsOn);
            }

			// With ignoreEmpty the terms toggle is not required; otherwise an unchecked toggle
			// fails the form.
			isValid &= termsIsOn || ignoreEmpty;

			return isValid;
		}

		/// <summary>
		/// Switches the form into token mode: password fields are hidden, and name, surname and
		/// both email fields are filled from non-empty Facebook values and hidden. Setting text
		/// raises each field's change event, so the filled fields are validated and stored like
		/// typed input, while empty Facebook values leave their fields visible.
		/// </summary>
		private void OnFacebookDataReceived(AccessToken accessToken, string firstName, string lastName, string email)
		{
			this.accessToken = accessToken;
			// Copied into a list before iterating because setting text runs the validators, which
			// write into inputValidationMap.
			var keys = new List<InputField>(inputValidationMap.Keys);

			for(int i = 0; i < keys.Count; i++)
			{
				var key = keys[i];

				if(key.name == InpPassword || key.name == InpPasswordConfirm)
				{
					key.gameObject.SetActive(false);
				}
				else if(string.IsNullOrEmpty(firstName) == false && key.name == InpName)
				{
					key.text = firstName;
					key.gameObject.SetActive(false);
				}
				else if(string.IsNullOrEmpty(lastName) == false && key.name == InpSurname)
				{
					key.text = lastName;
					key.gameObject.SetActive(false);
				}
				else if(string.IsNullOrEmpty(email) == false && (key.name == InpEmail || key.name == InpEmailConfirm))
				{
					key.text = email;
					key.gameObject.SetActive(false);
				}
			}
		}

		/// <summary>
		/// Leaves token mode and empties every registered field. Clearing text runs each validator
		/// and colors the borders, so the INIT_FIELD color is applied afterwards to override that;
		/// inputNameResultMap is not cleared.
		/// </summary>
		private void ResetForm()
		{
			accessToken = null;
            var keys = new List<InputField>(inputValidationMap.Keys);

            for (int i = 0; i < keys.Count; i++)
            {
                var key = keys[i];
                key.text = string.Empty;
                key.gameObject.SetActive(true);

                Image[] images = key.transform.FindComponents<Image>("ImgBorder");

                for (int j = 0; j < images.Length; j++)
                {
                    images[j].color = Constant.Colors.INIT_FIELD;
                }
            }
		}

		public override void Show()
		{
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
