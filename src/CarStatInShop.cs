/*
 * Draws one stat row in the car shop: three bars sized in tenths of Storage.Instance.maxBarWidth,
 * a price label and a buy button.
 */
using UnityEngine;
using UnityEngine.UI;

public class CarStatInShop : MonoBehaviour {

    public GameObject buyButton;

    public Text price;

    public Image barEmpty;
    public Image barYellow;
    public Image barGreen;

    public void Picture(int current, int max, bool owned)
    {
        float w = Storage.Instance.maxBarWidth;
        barEmpty.rectTransform.sizeDelta = new Vector2(max * w / 10, barEmpty.rectTransform.sizeDelta.y);

        barYellow.gameObject.SetActive(owned);
        // The yellow bar is shown only for owned cars and is one step longer than the green bar.
        // With current 3 and width 200, green is 60 and yellow is 80.
        if(owned)
            barYellow.rectTransform.sizeDelta = new Vector2((current+1) * w / 10, barYellow.rectTransform.sizeDelta.y);
        barGreen.rectTransform.sizeDelta = new Vector2((current) * w / 10, barGreen.rectTransform.sizeDelta.y);
    }

    public int Price
    {
        get{
            return System.Int32.Parse(price.text);
        }
        set{
            // A price of zero or below is shown as MAX.
            price.text= value > 0 ? value.ToString() : "MAX";
        }
    }

    public void ShowBuyButton(bool show = true)
    {
        buyButton.SetActive(show);
    }

    public void ShowPriceGroup(bool show = true)
    {
        // Toggles the label's parent object, so anything grouped under that parent shows or hides
        // with it.
        price.transform.parent.gameObject.SetActive(show);
    }
}
