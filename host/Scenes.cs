using System;
using UnityEngine;

namespace Host {
    // The build's scenes: which objects each has, with which game components, and the least the scripts need beyond blanks.
    public static class Scenes {
        public static void Register() {
            PlayerLoop.Scenes["main"] = Game;
        }

        static GameObject Object(string name) { return new GameObject(name); }
        static T Add<T>(string name) where T : Component { return Object(name).AddComponent<T>(); }
        static GameObject Prefab(string name) { return (GameObject)Blanks.Asset(typeof(GameObject), name); }

        static void MainCamera() {
            GameObject camera = Object("Main Camera");
            camera.tag = "MainCamera";
            camera.AddComponent<Camera>();
            camera.AddComponent<AudioSource>();
        }

        // The game.
        static void Game() {
            MainCamera();
            Add<PoolingManager>("PoolingManager");
            Add<Clouds>("Clouds").CloudObjects = new[] { Prefab("Cloud") };
            Add<BMXCharaceBikeManager>("BMXCharaceBikeManager");
        }
    }
}
