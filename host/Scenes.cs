using System;
using UnityEngine;

namespace Host {
    // The build's scenes: which objects each has, with which game components, and the least the scripts need beyond blanks.
    public static class Scenes {
        public static void Register() {
            PlayerLoop.Scenes["Loading"] = Loading;
            PlayerLoop.Scenes["WebLoading"] = WebLoading;
        }

        // The kits' components get blanks like the engine's; the game's own never do.
        public static bool IsKitComponent(Type type) {
            return type.Namespace == null && (type.Name.StartsWith("tk2d") || type.Name.StartsWith("UI") || type.Name.StartsWith("Tween"));
        }

        static GameObject Object(string name, Transform parent = null) {
            GameObject go = new GameObject(name);
            if (parent != null) go.transform.parent = parent;
            return go;
        }

        static T Add<T>(string name, Transform parent = null) where T : Component {
            return Object(name, parent).AddComponent<T>();
        }

        static void MainCamera() {
            GameObject camera = Object("Main Camera");
            camera.tag = "MainCamera";
            camera.AddComponent<Camera>();
            camera.AddComponent<AudioSource>();
        }

        // The loading screen of the apps: a bar and a line of text; it loads "main".
        static void Loading() {
            MainCamera();
            LoadGame load = Add<LoadGame>("LoadGame");
            load.loadingBar = Add<tk2dClippedSprite>("loadingBar", load.transform);
            load.loadingText = Add<tk2dTextMesh>("loadingText", load.transform);
            load.loadingText.text = "Loading...";
        }

        // The web build's loading screen: a bar that fills, then spinners; it loads "Demo".
        static void WebLoading() {
            MainCamera();
            LoadWebGame load = Add<LoadWebGame>("LoadWebGame");
            load.loadingLabel = Add<UILabel>("loadingLabel", load.transform);
            load.loadingLabel.text = "Loading...";
            load.Box10Button = Add<ButtonEventHandler>("Box10Button", load.transform);
        }
    }
}
