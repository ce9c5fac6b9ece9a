/*
 * Creates UI windows under named scene objects. InitWindow instantiates a background button under
 * one parent and the window under another. Clicking the background calls the window's
 * OnOutsideClick, and the window's Closing event removes the background, fading it out first if
 * fade was on. The exit, window and pop-up helpers all go through InitWindow and then Show.
 * CreateWindow places a window with no background, and AddBackButton attaches one to an existing
 * window. Both builders take the button prefab from the singleton Instance, which must therefore
 * exist.
 */
using DeadlyRun.UI;
using DeadlyRun.UI.Windows.Abstract;
using DeadlyRun.Utils;
using DeadlyRun.Utils.Extensions;
using DG.Tweening;
using DG.Tweening.Plugins.Options;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;

namespace DeadlyRun.Controllers {
    [UsedImplicitly]
    public class UIBuilder : GameGlobalMonoBehaviour<UIBuilder> {
        [EditorAssigned]
        [SerializeField]
        private Button backgroundButton;
        [EditorAssigned]
        [SerializeField]
        private GameObject spinnerPrefab;

        private const string ModalWindows = "ModalWindows";
        private const string PopUpWindows = "PopUpWindows";
        private const string PauseBackParent = "PauseBack";

        public static ExitWindow CreateExitPopUp(ExitWindow prefab) {
            // For the exit pop-up, the background goes under PauseBack and the window under
            // PopUpWindows, with no fade.
            var window = InitWindow(prefab, UIBuilder.PauseBackParent, UIBuilder.PopUpWindows, false);
            window?.Show();
            return window;
        }

        public static T CreateWindowWithBackButton<T>(T prefab, string parent = ModalWindows, bool fade = true)
            where T : Window {
            // The same parent holds both objects. The background is parented first, so the window
            // lands after it in sibling order and draws on top.
            var window = InitWindow(prefab, parent, parent, fade);
            window?.Show();
            return window;
        }

        public static T CreatePopUpWithBackButton<T>(T prefab, bool fade = true, string parent = PopUpWindows)
            where T : Window {
            return CreateWindowWithBackButton(prefab, parent, fade);
        }

        public static T CreateWindow<T>(T prefab, string parent = ModalWindows, bool asFirst = false, bool show = true)
            where T : Window {
            // GameObject.Find matches only active objects by name.
            var parentGameObject = GameObject.Find(parent);
            var window = Instantiate(prefab);

            window.transform.SetParent(parentGameObject.transform, false);
            window.transform.localScale = Vector3.one;
            // The first sibling draws behind the others in Unity UI, and the last draws in front.
            if (asFirst) {
                window.transform.SetAsFirstSibling();
            }
            else {
                window.transform.SetAsLastSibling();
            }

            if (show) {
                window.Show();
            }
            return window.GetComponent<T>();
        }

        public static void AddBackButton(GameObject parent, Window window) {
            var backroundButton = Instantiate(Instance.backgroundButton);
            backroundButton.transform.SetParent(parent.transform, false);
            backroundButton.name = "BackgroundButton";
            backroundButton.onClick.AddListener(window.OnOutsideClick);

            // The background lives exactly as long as the window, up to its Closing event.
            window.Closing += () => { Destroy(backroundButton.gameObject); };
        }

        private static T InitWindow<T>(T prefab, string backParent, string windowParent, bool fade = true) where T : Window {
            var backParentGameObject = GameObject.Find(backParent);
            var windowParentGameObject = GameObject.Find(windowParent);

            var backroundButton = Instantiate(Instance.backgroundButton);
            backroundButton.name = "BackgroundButton";

            var image = backroundButton.GetComponent<Image>();
            backroundButton.transform.SetParent(backParentGameObject.transform, false);
            var window = Instantiate(prefab);
            if (fade) {
                // Fades the background in to half-transparent black over 0.3 s.
                image.DOColor(new Color(0, 0, 0, 0.5f), 0.3f);
            }

            backroundButton.onClick.AddListener(()=>window.OnOutsideClick());

            window.Closing += () => {

                if (fade) {
                    // Stops a fade-in that may still be running, then destroys the button only
                    // once the 0.3 s fade-out completes.
                    image.DOKill();
                    image.DOColor(new Color(0, 0, 0, 0), 0.3f).OnComplete(() => Destroy(backroundButton.gameObject));
                }
                else {
                    Destroy(backroundButton.gameObject);
                }
            };

            // worldPositionStays is false, so the prefab keeps its local layout under the new
            // parent.
            window.transform.SetParent(windowParentGameObject.transform, false);
            window.transform.localScale = Vector3.one;
            return window.GetComponent<T>();
        }
    }
}
