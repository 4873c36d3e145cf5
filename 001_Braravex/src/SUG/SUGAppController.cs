/*
 * Registers the app's systems with the Locator in one pass, after the base class's own
 * registrations. Concrete implementations are chosen by environment. The editor gets
 * keyboard-override location and compass providers, and other platforms get the plain ones. An
 * Android button event dispatcher is added only on Android. A mock user system that creates and
 * logs in a new user is used when the runtime context asks for a test user. Two-type registrations
 * such as Add<UISystem, SUGUISystem> expose a subclass under its base type, which is the type
 * other systems pass to Main.GetSystem.
 */
using UnityEngine;
using UnityEngine.UI;
using Braravex.Core.UI;
using Braravex.Core;
using Braravex.SUG.Map;
using Braravex.Unity.Engine.Audio;
using Braravex.IO;
using Braravex.Engine.Map;
using Braravex.SUG.UI;
using Braravex.Engine.Networking;
using Braravex.SUG.Networking;
using Braravex.SUG.Systems;
using Braravex.SUG.DR;
using Braravex.SUG.TM.Map;
using Braravex.SUG.TM;
using Braravex.SUG.TM.Networking;

namespace Braravex.SUG {
	public class SUGAppController : AppController {

	    protected override void InitializeSystems() {
	        base.InitializeSystems();

	        Locator.Add<RuntimeContextSystem>();
	        // The canvas scales against a 1080 by 1920 portrait reference, and match 1 makes
	        // scaling follow screen height. For example, a 1440x2560 screen gives a scale factor
	        // of 2560/1920, about 1.33.
	        Locator.Add<CanvasSetupSystem>(new CanvasSetupSystem(
	            RenderMode.ScreenSpaceCamera,
	            100, // sortingOrder of canvas
	            CanvasScaler.ScaleMode.ScaleWithScreenSize,
	            CanvasScaler.ScreenMatchMode.MatchWidthOrHeight,
	            1080.0f, // refResolutionX
	            1920.0f, // refResolutionY
	            1.0f //matchWidthOrHeight = 1
	        ));
	        Locator.Add<ColorPalette, DefaultColorPalette>();

	        // Registered on every platform, because its own code checks for Android before doing
	        // anything.
	        Locator.Add<AndroidSetupSystem>(new AndroidSetupSystem());

	        Locator.Add<IOSystem>(new IOSystem(new PersistentSaveHandler(), new PersistentFallbackLoadHandler()));
	        Locator.Add<SUGPersistentDataSystem>(new SUGPersistentDataSystem());
	        Locator.Add<DeviceIdentificationSystem>();
	        Locator.Add<SUGSceneManagementSystem>();
	        Locator.Add<SUGConfigReaderSystem>();

	        Locator.Add<SUGMultiLoggingSystem>();

	        if( UnityEngine.Application.isEditor ){
	            // The editor gets the keyboard-override subclasses, with arguments that differ
	            // from the device ones (10d and 15 versus 10 and 10).
	            Locator.Add<LocationInputProvider>(new KeyboardOverrideLocationInputProvider(true));
	            Locator.Add<CompassInputProvider>(new KeyboardOverrideCompassInputProvider(10d, 15));
	        }else{
	            Locator.Add<LocationInputProvider>(new LocationInputProvider(true));
	            Locator.Add<CompassInputProvider>(new CompassInputProvider(10, 10));
	        }

	        // There are no braces, so only the next Add is conditional.
	        if( UnityEngine.Application.platform == RuntimePlatform.Android )	        	
	        	Locator.Add<AndroidButtonEventDispatcher>();

	        // RuntimeContextSystem was added above and is read here through GetSystem to pick the
	        // user system. It must stay registered ahead of this check.
	        if(GetSystem<RuntimeContextSystem>().Context.CreateTestUser) {
	            Locator.Add<SUGUserManagementSystem, CreateAndLoginNewUserMockSUGUserManagementSystem>();
	        } else {
	            Locator.Add<SUGUserManagementSystem>();
	        }
	        
	        Locator.Add<UriBuilderSystem, SUGUriBuilderSystem>();
	        Locator.Add<ValidationServerUriBuilderSystem>();
	        Locator.Add<ValidationServerControlSystem>();
	        Locator.Add<ValidationMessageDisplaySystem>();

	        Locator.Add<SUGDataProvider, ServerSUGDataProvider>();

	        Locator.Add<SUGNetworkConnectionCheckerSystem>();

	        Locator.Add<TournamentPlayerPollingService>();
	        Locator.Add<SendPositionPollingService>();
			Locator.Add<WorldDataPollingService>();
	        Locator.Add<TournamentSwingsPollingService>();

	        Locator.Add<FacebookIntegrationSystem>();
	        // The same type is given twice, so the concrete type itself is the key.
	        Locator.Add<SocialShareSystem, SocialShareSystem>();

	        Locator.Add<FriendManagerSystem>();

	        Locator.Add<HashingSystem>();

	        Locator.Add<RandomSystem>();
	        Locator.Add<MapControlSystem>();
	        Locator.Add<MapAreaSystem>();
	        Locator.Add<PolygonMarkerDrawer>();
	        Locator.Add<MapAreaOutlineDrawingSystem>();
	        Locator.Add<GPSPositionMarkerDrawerSystem>();
	        Locator.Add<GPSPositionMapCenterSystem>();
	        Locator.Add<RotateTargetWithGPSMarkerSystem>();
	        Locator.Add<ClubDistancePreviewLineDrawerSystem>();
	        Locator.Add<GPSBallLineDrawerSystem>();
	        Locator.Add<OwnBallMarkerDrawerSystem>();

	        Locator.Add<PlayersReplayDrawerSystem>();
	        Locator.Add<PlayersMarkerDrawerSystem>();
	        Locator.Add<PowerupMarkerDrawerSystem>();

			// In PostInitialize, this system subscribes to SUGConfigReaderSystem.
			// SUGSoundDispatcher also uses it to detect the putter.
			Locator.Add<ClubSelectorSystem>();
	        Locator.Add<DrivingRangeSystem>();
	        Locator.Add<TournamentModeControlSystem>();         
	        Locator.Add<MapHoleDrawerSystem>();
	        Locator.Add<ItemAutoConsumerSystem>();

	        Locator.Add<SwingModeOffsetCalculationSystem>();
	        Locator.Add<SwingPreviewSystem>();
	        Locator.Add<DRSwingModeControlSystem>();
	        Locator.Add<TMSwingModeControlSystem>();
	        Locator.Add<SwingRecorderControlSystem>();
	        Locator.Add<SwingRecorderSystem>(new SwingRecorderSystem(33));
	        Locator.Add<SwingRecorderStorageSystem>();
	        Locator.Add<SwingRecorderSampleDeserializer>();
	        Locator.Add<SwingEvaluationSystem>();
	        Locator.Add<SwingDataBroadcaster>();

	        Locator.Add<InfoPanelDisplaySystem>();


	        // The splash stays at least 2.5 seconds and is tied to the ON_PROCEED trigger, while
	        // the no-internet warning starts disabled.
	        Locator.Add<SplashScreenDisplaySystem>(new SplashScreenDisplaySystem(SUGGameStateTriggers.ON_PROCEED, minDisplayTime: 2.5f));
	        Locator.Add<NoInternetWarningDisplaySystem>(new NoInternetWarningDisplaySystem(startEnabled : false));
	        Locator.Add<LoadingOverlayDisplaySystem>();
	       	Locator.Add<GameEventMessageDisplaySystem>();

	        Locator.Add<ReplayPlaybackSystem>(new ReplayPlaybackSystem(false));
	        Locator.Add<LinearReplayGeneratorSystem>();
	        Locator.Add<ReplayMetaDataProvider>();

	        Locator.Add<NotificationSystem>();
	        // Registered under UISystem, which is the type that AndroidSetupSystem and
	        // SUGSoundDispatcher request.
	        Locator.Add<UISystem, SUGUISystem>(new SUGUISystem(true));

	        Locator.Add<GameStateSystem, SUGGameStateSystem>();

	        Locator.Add<SUGAppInitializationSystem>();


	        // Sixteen sound channels in a fixed pool; the system adds no AudioListener of its own.
	        Locator.Add<SoundSystem>(new SoundSystem(channelCount : 16, canGrow: false, generateListener : false));
	        // In its PostInitialize, the dispatcher fetches SoundSystem, InfoPanelDisplaySystem,
	        // DrivingRangeSystem, SwingRecorderSystem, ClubSelectorSystem and UISystem, all
	        // registered above it.
	        Locator.Add<SUGSoundDispatcher>();
	    }
	}
}
