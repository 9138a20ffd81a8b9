/*
 * Asks the player to confirm a purchase by showing its money and diamond prices. Show displays
 * only the currencies with a non-zero amount and falls back to a diamond price of 0 when both are
 * zero. Confirm raises ConfirmEvent and then closes, while cancel closes without raising anything.
 */
using UnityEngine;
using Assets.Scripts.Common;

public class UIAvatarShopConfirmPanel : MonoBehaviour
{
    public delegate void ConfirmPanelDelegate();
    public event ConfirmPanelDelegate ConfirmEvent;

    public GameObject confirmButton;
    public GameObject cancelButton;
    public GameObject moneyCost;
    public GameObject diamondCost;
    public UILabel moneyLabel;
    public UILabel diamondLabel;
    public UILabel title;

    public void Initialize()
    {
        UIEventListener.Get(confirmButton).onClick = ConfirmClickHandler;
        UIEventListener.Get(cancelButton).onClick = CancelClickHandler;

        // The panel starts hidden; Show opens it.
        Close();
    }

    public void Show(uint money, uint diamond)
    {
        moneyLabel.text = money.ToString();
        diamondLabel.text = diamond.ToString();

        gameObject.SetActive(true);
        moneyCost.SetActive(0 != money);
        moneyLabel.gameObject.SetActive(0 != money);
        diamondCost.SetActive(0 != diamond);
        diamondLabel.gameObject.SetActive(0 != diamond);
        // With both prices zero the diamond row is forced on, so the panel still shows a price of
        // 0.
        if (money == 0 && diamond == 0)
        {
            diamondCost.SetActive(true);
            diamondLabel.gameObject.SetActive(true);
        }
    }

    private void ConfirmClickHandler(GameObject go)
    {
        if (ConfirmEvent != null)
        {
            ConfirmEvent();
        }
        Close();
    }

    private void CancelClickHandler(GameObject go)
    {
        Close();
    }

    private void Close()
    {
        gameObject.SetActive(false);
    }
}
