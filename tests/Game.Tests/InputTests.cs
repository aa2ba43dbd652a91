using System.Collections.Generic;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests {
    public class InputTests {
        [Fact]
        public void SwipesTapsAndDoubleTapsReachTheirEvents() {
            Session session = new Session();
            PlayerLoop.Reset();
            InputManager input = new GameObject("InputManager").AddComponent<InputManager>();
            List<string> heard = new List<string>();
            input.TouchSwipe += (sender, direction) => heard.Add("swipe " + direction);
            input.TouchTap += (sender, touch) => heard.Add("tap");
            input.TouchDoubleTap += (sender, touch) => heard.Add("doubletap");

            foreach (string direction in new[] { "left", "right", "up", "down" }) session.Run("swipe " + direction);
            session.Run("tap");
            Assert.Equal(new[] { "swipe Left", "swipe Right", "swipe Up", "swipe Down", "tap" }, heard);

            session.Wait(1);
            session.Run("doubletap");
            Assert.Equal("doubletap", heard[heard.Count - 1]);
        }
    }
}
