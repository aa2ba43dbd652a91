/*
 * Plays the two loading scenes, and the push registration made on the loading screen, through a
 * Session from Play. The checks read scene objects, the text the session renders, the level the
 * player loop was asked for and the saved preferences. Each test starts its scene with fresh
 * progress, moves on by frames or seconds, and then asserts the state at that moment, so the order
 * of waits and checks matters.
 */
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class LoadingTests
    {
        [Fact]
        public void LoadingScreenShowsItsBarAndTextThenLoadsTheGame()
        {
            Session session = Play.Start("Loading");
            session.Frames(20);

            LoadGame load = Object.FindObjectOfType<LoadGame>();
            // After 20 frames the bar's clip width is expected between 0.2 and 0.45, so it is
            // partly filled. The main level has been requested by then but not yet loaded.
            Assert.InRange(load.loadingBar.ClipRect.width, 0.2f, 0.45f);
            Assert.Contains("loadingText: Loading...", session.Screen());
            Assert.Equal("main", PlayerLoop.RequestedLevel);

            // A second later the level has loaded, and the LoadGame object has gone with the
            // loading scene.
            session.Wait(1);
            Assert.Equal("main", PlayerLoop.LoadedLevel);
            Assert.Null(Object.FindObjectOfType<LoadGame>());
        }

        [Fact]
        public void WebLoadingFillsItsBarOverSixSecondsThenShowsSpinnersAndAsksForDemo()
        {
            Session session = Play.Start("WebLoading");
            LoadWebGame load = Object.FindObjectOfType<LoadWebGame>();

            // At 4 seconds the bar sits near half, between 0.4 and 0.6, which fits a fill over
            // about six seconds. The loader is at full scale, the spinners are still off and no
            // level has been requested yet.
            session.Wait(4);
            Assert.Equal(Vector3.one, load.LoaderParent.transform.localScale);
            Assert.InRange(load.loadingBar.fillAmount, 0.4f, 0.6f);
            Assert.False(load.loadingRotationSpriteOne.gameObject.activeSelf);
            Assert.Null(PlayerLoop.RequestedLevel);

            // By 7.2 seconds the bar is full, both spinners show and Demo has been requested. One
            // more second loads it.
            session.Wait(3.2f);
            Assert.Equal(1f, load.loadingBar.fillAmount);
            Assert.True(load.loadingRotationSpriteOne.gameObject.activeSelf);
            Assert.True(load.loadingRotationSpriteTwo.gameObject.activeSelf);
            Assert.Equal("Demo", PlayerLoop.RequestedLevel);

            session.Wait(1f);
            Assert.Equal("Demo", PlayerLoop.LoadedLevel);
        }

        [Fact]
        public void LoadingScreenRegistersTheDeviceTokenWithThePushServerAndKeepsIt()
        {
            Session session = Play.Start("Loading");
            session.Frames(10);

            // Registration does two things: it sends the device token to the push server, and it
            // saves the token with the bundle version in the player prefs.
            string token = AVAndroidInterface.PushNotifications.DeviceToken;
            Assert.Contains(token, Session.Push.Tokens);
            Assert.Equal(token, PlayerPrefs.GetString("push_token"));
            Assert.Equal(CurrentBundleVersion.version, PlayerPrefs.GetString("push_versionKey"));

            // A registration that fails is made again when the device hands the token again.
            session = Play.Start("Loading");
            // The push server's host is pointed at a free loopback address so the registration
            // fails. The finally block puts the redirect back so that later tests reach the server
            // again.
            string server = WWW.Redirects["push.example"];
            WWW.Redirects["push.example"] = PushServer.FreeLoopbackAddress();
            try
            {
                session.Frames(10);
                // No token is kept after a failed registration.
                Assert.Equal("", PlayerPrefs.GetString("push_token"));
            }
            finally
            {
                WWW.Redirects["push.example"] = server;
            }

            // Initialize hands over the token again, and two frames later it has been registered
            // and saved.
            AVAndroidInterface.PushNotifications.Initialize();
            session.Frames(2);
            Assert.Equal(AVAndroidInterface.PushNotifications.DeviceToken, PlayerPrefs.GetString("push_token"));
        }
    }
}
