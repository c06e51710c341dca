/*
 * Bridges Unity to native iOS functions linked into the app; one instance, kept across scene
 * loads, forwards named events with their parameters flattened into a single string.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using System.Runtime.InteropServices;

public class UnityToIOS : MonoBehaviour {

    [DllImport("__Internal")]
    private static extern void _eventV3(string eventName, string eventParams);


    [DllImport("__Internal")]
    private static extern void _debug();


    public static UnityToIOS Instance { get; private set; }

    void Awake () {
        // The most recent Awake wins, so a later instance replaces this reference.
        Instance=this;
        DontDestroyOnLoad(Instance);
    }

    public void Event(string eventName,Dictionary<string,string> eventParams) {
        if(Application.platform==RuntimePlatform.IPhonePlayer) {
            string paramsStr=String.Empty;
            int count=0;
            // Builds key:value pairs joined by commas with no trailing comma, so {a:1, b:2} gives
            // "a:1,b:2"; an empty dictionary sends an empty string.
            foreach(KeyValuePair<string,string> item in eventParams) {
                paramsStr+=item.Key+":"+item.Value;
                if(count+1<eventParams.Count) {
                    paramsStr+=",";
                }
                count++;
            }
            _eventV3(eventName, paramsStr);
        }
    }

    public void Hello() {
        _debug();
    }

}
