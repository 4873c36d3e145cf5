/*
 * Feeds the base DataLoggerWidget a set of named getters. These cover unscaled time, every gyro
 * reading, the swing sampler's raw and gravity-filtered accelerometer values, the compass, and the
 * offsets of the swing-mode calculation system. Registering reads nothing; each lambda reads the
 * live value whenever it is invoked.
 */
using Braravex.Engine.UI;
using Braravex.SUG.Networking;
using UnityEngine;

namespace Braravex.SUG.UI
{
  public class SwingDataLoggerWidget : DataLoggerWidget
  {
    public SwingDataLoggerWidget(RectTransform rootInstance) : base(rootInstance)
    {
      // Systems are looked up once and captured by the lambdas, so later reads reuse these
      // instances.
      var sampler = Main.GetSystem<SwingRecorderSystem>().Sampler;
      Register("t", () => Time.unscaledTime);
      Register("GyroEnabled", () => Input.gyro.enabled);
      Register("GyroAttitude", () => Input.gyro.attitude);
      Register("GyroGravity", () => Input.gyro.gravity);
      Register("GyroRotationRate", () => Input.gyro.rotationRate);
      Register("GyroRotationRateUnbiased", () => Input.gyro.rotationRateUnbiased);
      Register("GyroUpdateInterval", () => Input.gyro.updateInterval);
      Register("GyroUserAcceleration", () => Input.gyro.userAcceleration);
      // GetSample is called separately for each of the two keys, so the two accelerometer values
      // come from separate calls.
      Register("Accelerometer", () => sampler.GetSample().Value);
      Register("GravityCancelledAccelerometer", () => sampler.GetSample().GravityFilteredValue);


      var compass = Main.GetSystem<CompassInputProvider>();
      // Whether the compass is on comes from Unity's Input directly, while heading and bearing
      // come from CompassInputProvider.
      Register("CompassEnabled", () => UnityEngine.Input.compass.enabled);
      Register("CompassHeading", () => compass.Heading);
      Register("CompassBearing", () => compass.Bearing);

      var visualizerSystem = Main.GetSystem<SwingModeOffsetCalculationSystem>();
      Register("Visualizer.DeltaToReferenceBearing", () => visualizerSystem.DeltaToReferenceBearing);
      Register("Visualizer.ReferenceBearing", () => visualizerSystem.ReferenceBearing);
      Register("Visualizer.PivotOffsetX", () => visualizerSystem.PivotOffsetX);
      Register("Visualizer.IsValid", () => visualizerSystem.IsValid);
    }
  }
}
