/*
 * One shop entry: it labels its button with its index and shows a crystal count and a price.
 */
using UnityEngine;

public class MarketItem : MonoBehaviour {

    public tk2dTextMesh TextCristalNum;
    public tk2dTextMesh TextValue;

    public tk2dButton Button;
    public bool SaleFlag;

    public int CristalNum;
    public int Value;
    public int index;

	// Use this for initialization
    void Start()
    {
        if (Button)
        {
    	    // A click handler reading messageName gets this item's index as a string, for example
    	    // "3".
    	    Button.messageName = index.ToString();
        }
    }

    public void SetParameter(int num, int val)
    {
        CristalNum = num;
        Value = val;

        if (TextCristalNum)
        {
            // num 5 is shown as "x5".
            TextCristalNum.text = "x" + num.ToString();
            TextCristalNum.Commit();
        }

        if (TextValue)
        {
            TextValue.text = val.ToString();
            TextValue.Commit();
        }
    }
	
}
