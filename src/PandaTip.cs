/*
 * At a repeating interval, picks a random child slot whose Content reports a panda and activates
 * that panda's third child as a tip.
 */
using UnityEngine;
using System.Collections.Generic;

public class PandaTip : MonoBehaviour {     
    private List<GameObject> tempTips;
    void Start () { 
        tempTips = new List<GameObject>();
        // The repeat interval is rolled once, from 9 to 27 seconds, and then stays fixed.
        InvokeRepeating("ShowTip", 9, Random.Range(9, 28));
    }
    private void ShowTip() {
        
        int temp = transform.childCount;
        if (temp > 0) {
            tempTips.Clear();
            for (int i = 0; i < temp; i++) { 
                if (transform.GetChild(i).GetComponent<Content>().hasPanda) {                    
                    tempTips.Add(transform.GetChild(i).GetChild(0).GetChild(2).gameObject);
                }
            }
        }
        if (tempTips.Count>0) {
            int nn = Random.Range(0, tempTips.Count);
            tempTips[nn].SetActive(true); 
        } 
    } 
}
