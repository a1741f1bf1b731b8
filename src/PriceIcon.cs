/*
 * Displays gold, gem and optional money prices. The parameterless UpdatePrice shows
 * GameStaticData's gold and gem sizes, while the PriceItem overload shows only the amounts above
 * zero.
 */
using UnityEngine;

public class PriceIcon : MonoBehaviour
{
    public UILabel goldLabel;
    public UILabel gemLabel;
    public UILabel moneyLabel;
    public UILabel wuMuLabel;

    public void UpdatePrice()
    {
        goldLabel.text = GameStaticData.Instance.GoldSize.ToString();
        gemLabel.text = GameStaticData.Instance.GemSize.ToString();
    }

    public void UpdatePrice(PriceItem _price)
    {
        goldLabel.gameObject.SetActive(_price.GoldSize > 0);
        gemLabel.gameObject.SetActive(_price.GemSize > 0);
        goldLabel.text = _price.GoldSize.ToString();
        gemLabel.text = _price.GemSize.ToString();
        // moneyLabel is optional; when it is assigned, it is shown only for a positive Money
        // value.
        if (moneyLabel != null)
        {
            moneyLabel.gameObject.SetActive(_price.Money > 0f);
            moneyLabel.text = _price.Money.ToString();
        }
    }

    public void Hide()
    {
        TransformExtension.SetChildActive(transform, string.Empty);
    }
}
