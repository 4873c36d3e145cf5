/*
 * Draws swing-mode guidance from SwingModeOffsetCalculationSystem. A pivot update shifts the
 * background and ball sideways, and a rotation update turns the guide lines about Z. A validity
 * update swaps the floor and line sprites between their positive and negative versions. Handlers
 * are attached in Show and removed in Hide, so the visuals follow the system only while shown.
 * Show also applies the current validity at once, so the sprites are right before the next event
 * arrives.
 */
using Braravex.Extensions;
using UnityEngine;
using UnityEngine.UI;

namespace Braravex.SUG.UI
{
  public class SwingModeVisualizerWidget : UIWidget
  {
    private const string RESOURCE_PATH_SPRITE_FLOOR_POSITIVE = "Images/Sprites/UI/SwingMode/T_UI_SwingMode_Floor_Positive";
    private const string RESOURCE_PATH_SPRITE_FLOOR_NEGATIVE = "Images/Sprites/UI/SwingMode/T_UI_SwingMode_Floor_Negative";
    private const string RESOURCE_PATH_SPRITE_LINE_POSITIVE = "Images/Sprites/UI/SwingMode/T_UI_SwingMode_Line_Dotted_Positive";
    private const string RESOURCE_PATH_SPRITE_LINE_NEGATIVE = "Images/Sprites/UI/SwingMode/T_UI_SwingMode_Line_Dotted_Negative";

    private readonly SwingModeOffsetCalculationSystem visualizerSystem;
    private RectTransform pnlBackground;
    private RectTransform pnlBall;
    private RectTransform pnlLines;
    private Image[] imgLines;
    private Image imgFloor;

    public SwingModeVisualizerWidget(RectTransform rootInstance) : base(rootInstance)
    {
      this.pnlBackground = Root.FindComponent<RectTransform>("PnlBackgroundImage");
      this.pnlBall = Root.FindComponent<RectTransform>("PnlBallImage");
      this.pnlLines = Root.FindComponent<RectTransform>("PnlLines");
      // Both guide lines are kept together so validity changes restyle them as one.
      this.imgLines = new[]
      {
        this.pnlLines.FindComponent<Image>("ImgTopLine"),
        this.pnlLines.FindComponent<Image>("ImgBottomLine")
      };
      this.imgFloor = this.pnlBackground.FindComponent<Image>("ImgFloor");
      this.visualizerSystem = Main.GetSystem<SwingModeOffsetCalculationSystem>();
    }

    public override void Show()
    {
      base.Show();
      // Show and Hide must alternate: two Show calls with no Hide between them would add each
      // handler twice.
      this.visualizerSystem.OnPivotUpdated += this.HandleOnPivotUpdated;
      this.visualizerSystem.OnRotationUpdated += this.HandleOnRotationUpdated;
      this.visualizerSystem.OnValidationUpdated += this.HandleOnValidationUpdated;
      this.HandleOnValidationUpdated(this.visualizerSystem.IsValid);
    }

    public override void Hide()
    {
      base.Hide();
      this.visualizerSystem.OnPivotUpdated -= this.HandleOnPivotUpdated;
      this.visualizerSystem.OnRotationUpdated -= this.HandleOnRotationUpdated;
      this.visualizerSystem.OnValidationUpdated -= this.HandleOnValidationUpdated;
    }

    private void HandleOnValidationUpdated(bool isValid)
    {
      // A valid state uses the positive floor and dotted line; false uses the negative pair.
      var spriteFloorPath = isValid ? RESOURCE_PATH_SPRITE_FLOOR_POSITIVE : RESOURCE_PATH_SPRITE_FLOOR_NEGATIVE;
      var spriteLinePath = isValid ? RESOURCE_PATH_SPRITE_LINE_POSITIVE : RESOURCE_PATH_SPRITE_LINE_NEGATIVE;

      this.imgFloor.sprite = Braravex.Unity.Engine.ResourceManager.Self.Get<Sprite>(spriteFloorPath);

      foreach (var line in imgLines)
      {
        line.sprite = Braravex.Unity.Engine.ResourceManager.Self.Get<Sprite>(spriteLinePath);
      }
    }

    private void HandleOnRotationUpdated(float rotation)
    {
      var newRotation = new Vector3(this.pnlLines.localRotation.eulerAngles.x, this.pnlLines.localRotation.eulerAngles.y, rotation);
      this.pnlLines.localEulerAngles = newRotation;
    }

    private void HandleOnPivotUpdated(float pivotOffsetX)
    {
      // The pivot is set in normalised units with Y kept. Moving it with the anchored position
      // fixed shifts the rect: 0.5 to 0.7 moves it left by a fifth of its width. Background and
      // ball share the vector, so they move together.
      var newPivot = new Vector2(pivotOffsetX, this.pnlBackground.pivot.y);
      this.pnlBackground.pivot = newPivot;
      this.pnlBall.pivot = newPivot;
    }
  }
}
