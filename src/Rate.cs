/*
 * Asks for a store rating on the third and later openings, counting openings in PlayerPrefs. Each
 * Start increments the saved counter, and once it exceeds 2 the view shows its buttons and the
 * prompt in the system language. NO resets the counter to 0. OK opens a NumLockView and, once the
 * question is passed, opens the rating URL for the current export type and sets the counter to -3.
 */
using UnityEngine;

public class Rate : MonoBehaviour {

    public GameObject OK;
    public GameObject NO;
    public GameObject RateChina;
    public GameObject RateEnglish;

    public int _RateInterval
    {
        get
        {
            return PlayerPrefs.GetInt("RateInterval",0);
        }
        set
        {
            PlayerPrefs.SetInt("RateInterval", value);
        }
    }

    void Start()
    {
        // Example: after NO the counter is 0, so the next openings give 1, 2 and then 3, and the
        // third shows the prompt. After a rating the counter is -3, so the sixth opening shows it
        // again.
        _RateInterval++;
        if (_RateInterval > 2)
        {
            OK.SetActive(true);
            NO.SetActive(true);
            if (Application.systemLanguage == SystemLanguage.ChineseSimplified)
            {
                RateChina.SetActive(true);
                RateEnglish.SetActive(false);
            }
            else
            {
                RateEnglish.SetActive(true);
                RateChina.SetActive(false);
            }
            UIEventListener.Get(NO).onClick += (go) =>
            {
                App.MgrAudio.MultPlay("button_press", 1, 1);
                _RateInterval = 0;
                Destroy(gameObject);
            };
            UIEventListener.Get(OK).onClick += (go) =>
            {
                App.MgrAudio.MultPlay("button_press", 1, 1);
                
                // An export type with no case here only plays the sound when OK is clicked.
                switch (App.MgrConfig._ExportType)
                {
                    case ExportType.ApplePay:
                    App.MgrPrefab.CreateNumLockView(()=> 
                    {
                        Application.OpenURL(App.MgrConfig._RateUrlApplePay);
                        // This runs only after the question is answered. Closing the NumLockView
                        // instead leaves both the counter and this view unchanged.
                        _RateInterval = -3;
                        Destroy(gameObject);
                    });
                        break;
                    case ExportType.GoogleFree:
                        App.MgrPrefab.CreateNumLockView(() => 
                        {
                            Application.OpenURL(App.MgrConfig._RateUrlGoogleFree);
                            _RateInterval = -3;
                            Destroy(gameObject);
                        });
                        break;
                    case ExportType.GooglePaid:
                        App.MgrPrefab.CreateNumLockView(() => 
                        {
                            Application.OpenURL(App.MgrConfig._RateUrlGooglePaid);
                            _RateInterval = -3;
                            Destroy(gameObject);
                        });
                        break;
                    case ExportType.AmazonFree:
                        App.MgrPrefab.CreateNumLockView(() => 
                        {
                            Application.OpenURL(App.MgrConfig._RateUrlAmazonFree);
                            _RateInterval = -3;
                            Destroy(gameObject);
                        });
                        break;
                    case ExportType.AmazonPaid:
                        App.MgrPrefab.CreateNumLockView(() => 
                        {
                            Application.OpenURL(App.MgrConfig._RateUrlAmazonPaid);
                            _RateInterval = -3;
                            Destroy(gameObject);
                        });
                        break;

                }
            };
        }
    }
    
}
