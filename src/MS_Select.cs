/*
 * Shows or hides the level lock overlays once at start, based on the build's export type and the
 * saved unlock flag.
 */
using UnityEngine;

public class MS_Select : MgrScene {

    public GameObject[] _Locks;
    public GameObject[] _Buttons;

    void Start()
    {
        switch (App.MgrConfig._ExportType)
        {
            case ExportType.GoogleFree:
            case ExportType.AmazonFree:
            case ExportType.ApplePay:
                // Locked free or ApplePay builds show every lock and grey each button by setting
                // red, green and blue to 0.5, with alpha left at 1. Export types not listed here
                // change nothing.
                if (!App.MgrData._Unlock)
                {
                    foreach (GameObject _lock in _Locks)
                    {
                        _lock.SetActive(true);
                    }
                    foreach (GameObject _button in _Buttons)
                    { _button.GetComponent<SpriteRenderer>().color = new Color(0.5f, 0.5f, 0.5f); }
                }
                else
                {
                    foreach (GameObject _lock in _Locks)
                    {
                        _lock.SetActive(false);
                    }
                }
                break;
            case ExportType.GooglePaid:
            case ExportType.AmazonPaid:
                foreach (GameObject _lock in _Locks)
                {
                    _lock.SetActive(false);
                }
                break;
        }

    }
}
