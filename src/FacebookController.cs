/*
 * Starts the Facebook SDK a minute after the scene starts and keeps one static instance. Once the
 * SDK is initialised it logs an app activation event, and it pauses game time while the SDK hides
 * the game. A button handler shares a game link with a feature image. SlowStart runs the singleton
 * check, then either initialises the SDK with InitCallback and OnHideUnity as callbacks or, if the
 * SDK is already initialised, activates the app directly.
 */
using System.Collections;
using System.Collections.Generic;
using Facebook.Unity;
using System;
using UnityEngine;

    public class FacebookController : MonoBehaviour
    {
        public static FacebookController instance;

        public string gameLink;
        public string featureImageLink;

        private void Start()
        {
            StartCoroutine(SlowStart());
        }

        void InitCallback()
        {
            if (FB.IsInitialized)
            {
            // Signal an app activation App Event
            FB.ActivateApp();

            Dictionary<string, object> appActivationEventParameters = new Dictionary<string, object>
            {
                {"fb_content_id", "App_Activated_Success"},
            };

            FB.LogAppEvent(AppEventName.ActivatedApp, parameters: appActivationEventParameters);
            
            }
            else
            {
                Debug.Log("Failed to Initialize the Facebook SDK");
            }
        }

        void OnHideUnity(bool isGameShown)
        {
            if (!isGameShown)
            {
                // Freezes time-scaled updates while the SDK covers the game; showing the game
                // again sets the scale back to 1, whatever it was before.
                Time.timeScale = 0;
            }
            else
            {
                Time.timeScale = 1;
            }
        }

        public void OnFbShareBtnClick()
        {
            // Both link strings are parsed as Uri, so an empty or malformed gameLink or
            // featureImageLink throws before the share begins.
            FB.ShareLink(new Uri(gameLink), "This Fishing Game is simply AMAZING! Join Me Now!",
                "Remember your best childhood moments with this entertaining game, enjoy!",
                new Uri(featureImageLink), ShareCallback);
        }

        void ShareCallback(IShareResult result)
        {
            // A cancelled share is handled like an error and goes to the same log line.
            if (result.Cancelled || !string.IsNullOrEmpty(result.Error))
            {
                Debug.Log("ShareLink Error: " + result.Error);
            }
            else if (!string.IsNullOrEmpty(result.PostId))
            {
                // Print post identifier of the shared content
                Debug.Log(result.PostId);
            }
            else
            {
                // Share succeeded without postID
                Debug.Log("ShareLink success!");
            }
        
        }

        IEnumerator SlowStart()
        {
            // The wait uses real time, so a timeScale of 0 does not stretch it, and no SDK call
            // happens during this first minute.
            yield return new WaitForSecondsRealtime(60);
            
            // A later copy destroys its own GameObject, and the first copy to reach this check
            // becomes the instance.
            if (instance != null)
            {
                Destroy(this.gameObject);
            }
            else
            {
                instance = this;
            }

            if (!FB.IsInitialized)
            {
                FB.Init(InitCallback, OnHideUnity);
            }
            else
            {
                FB.ActivateApp();
            }

        }
    }
