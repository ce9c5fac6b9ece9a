/*
 * Serves as the app's global controller. Init reads the version, loads configs, lifts the frame
 * cap, and builds the injector and the execution queue that uses it. SoftReset is static and
 * rebuilds the app in place. It disconnects the lobby, stops PlayFab listening, makes every
 * registered singleton except the Store drop its instance reference, destroys GameObjects outside
 * a keep-list, reloads scene 0 and finally destroys this controller. The static Singletons list is
 * filled through RegisterSingleton and outlives resets. Update reports reachability to AppConfig
 * every frame.
 */
using System.Collections.Generic;
using System.Linq;
using DeadlyRun.PlayFabIntegration.Lobby;
using DeadlyRun.Queue;
using DeadlyRun.Utils;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.SceneManagement;
using DeadlyRun.Tools;
using DeadlyRun.Tools.Ads;

using Object = UnityEngine.Object;

namespace DeadlyRun {
    /// <summary>
    /// Главный контроллер приложения.
    /// </summary>
    public sealed class AppController : GameGlobalMonoBehaviour<AppController>
    {
        /// <summary>
        /// Конфиги из ресурсов загружены
        /// </summary>
        public static bool ConfigsLoaded { get; private set; }

        /// <summary>
        /// Static, so it outlives SoftReset, which replaces it with a list holding only the Store
        /// found at that moment; that entry is null if no Store exists.
        /// </summary>
        private static List<ISingleton> Singletons = new List<ISingleton>();

        /// <summary>
        /// Очередь запуска комманд.
        /// </summary>
        public ExecutionQueue ExecutionQueue { get; private set; }

        /// <summary>
        /// Класс внедрения зависимостей
        /// </summary>
        public MassInjector Injector { get; private set; }

        /// <summary>
        /// Была выполнена перезагрузка
        /// </summary>
        public static bool SoftResetExecuted = false;

        /// <summary>
        /// Инициализация главного контроллера.
        /// </summary>
        protected override void Init()
        {
            // Must run before the log line below, which prints the loaded date.
            VersionReader.LoadVersion();

            Debug.Log($"Current version date is: {VersionReader.CurrentVersionDateTime}");

            // Подгрузка конфигов
            LoadGameConfigs();

            // отключаем лимит кадров
            Application.targetFrameRate = -1;

            // Установка зависимостей
            Injector = new MassInjector();

            // Установка объекта - очереди запуска команды.
            ExecutionQueue = new ExecutionQueue(Injector);

            // Ads are made once: their services' callbacks are static, and a soft reset runs Init again.
            if (AdController.Video == null) new AdController();
        }
    
        /// <summary>
        /// Загрузка конфигов.
        /// </summary>
        private static void LoadGameConfigs() {
            // The handler is subscribed before loading starts, so an event raised during
            // LoadFromResouces is still caught.
            AppConfig.ConfigsLoaded += OnConfigsLoaded;
            AppConfig.LoadFromResouces();
        }

        /// <summary>
        /// По завершению загрузки конфигов
        /// возвращаем управление.
        /// </summary>
        private static void OnConfigsLoaded() {

            // Static and never reset here, so it stays true across soft resets.
            ConfigsLoaded = true;
            // Unsubscribing keeps at most one handler attached, since Init, and with it this
            // subscription, runs again after a soft reset.
            AppConfig.ConfigsLoaded -= OnConfigsLoaded;
        }

        /// <summary>
        /// Перезагрузка всего приложения
        /// </summary>
        public static void SoftReset() {
            Debug.LogWarning("Soft Resetting Application");

            //Перед выходом нужно отключить лобби, чтобы рассинхронизации не было.
            PlayFabLobbyController.Reset();

            PlayFabIntegration.PlayFabListeningController.Listen = false;

            // The Store survives the reset: it is left out of both the singleton cleanup and the
            // GameObject sweep.
            var store = Object.FindObjectOfType<Base.Store.Store>();

            // Each failure is logged and skipped, so one throwing singleton doesn't stop the rest
            // from being cleared.
            Singletons.Except(new[] { store }).ForEach(singleton =>
            {
                try
                {
                    singleton.RemoveInstanceReference();
                }
                catch (System.Exception e)
                {
                    Debug.Log("Exception while removing instance reference:");
                    Debug.LogException(e);
                }
            });

            Singletons = new List<ISingleton> { store };

            // FindObjectsOfType returns only active objects, so inactive ones are not part of the
            // sweep.
            var objs = Object.FindObjectsOfType<GameObject>();
            var tweenComponent = Object.FindObjectOfType<DG.Tweening.Core.DOTweenComponent>();
            var reporter = Object.FindObjectOfType<Reporter>();
            // GameObjects carrying a PhotonHandler are also kept, through the second Except below.
            var photonHandlers =
                from handler in Object.FindObjectsOfType<PhotonHandler>()
                select handler?.gameObject;

            var facebookSDK = GameObject.Find("UnityFacebookSDKPlugin");
            var unityIAP = GameObject.Find("Unity IAP");
            var iapUtil = GameObject.Find("IAPUtil");

            // Null entries for objects that weren't found do no harm, because Except only removes
            // matches.
            var excepts = new[]
                          {
                              Instance?.gameObject,
                              tweenComponent?.gameObject,
                              reporter?.gameObject,
                              facebookSDK,
                              store?.gameObject,
                              unityIAP,
                              iapUtil
                          };

            // Unity's Destroy takes effect at the end of the frame, so these objects still exist
            // while the scene load below is requested.
            objs.Except(excepts).Except(photonHandlers).ForEach(gameObject => {
                try
                {
                    Destroy(gameObject);
                }
                catch (System.Exception e)
                {
                    Debug.Log("Exception while removing gameobject:");
                    Debug.LogException(e);
                }
            });

            // Index 0 is the first scene in the build settings.
            SceneManager.LoadScene(0);

            // Static, so the flag is still readable after the scene reload.
            SoftResetExecuted = true;
            // The controller was kept out of the sweep so that it could run every step above, and
            // it is destroyed last.
            Destroy(Instance?.gameObject);
        }

        /// <summary>
        /// Polls the device's connection; AppConfig reports its changes.
        /// </summary>
        void Update()
        {
            // Runs every frame; any reachability other than NotReachable, carrier or local network
            // alike, counts as online.
            AppConfig.SetInternetStatus(Application.internetReachability != NetworkReachability.NotReachable);
        }

        void OnGUI()
        {
        }

        public static void RegisterSingleton(ISingleton singleton)
        {
            Singletons.Add(singleton);
        }
    }
}
