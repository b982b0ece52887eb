/*
 * When the truck body enters this trigger, the car is stopped, the game is paused and a shop panel
 * offers ammo or health at `price`. The shared buy button is wired to AddA or AddH. Each buy
 * handler takes the price from the saved money, tops up the weapon or health, closes the panel
 * through the menu's cancel handler and saves the player. ShowRPoint must run before either
 * handler, because it is what binds the button to that handler.
 */
using UnityEngine;
public class AmmoHealthStation : MonoBehaviour
{

    public enum StationType
    {
        Ammo, Health
    }
    public StationType stationType;
    public GameObject guiObject;
    public int price = 100;

    public void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("TruckBody"))
        {
            ShowRPoint();
        }
    }

    public void ShowRPoint()
    {
        PlayerCar.playerCar.StopCar();
        MyGameMenuBase.ShowPanel("PanelRPoint");

        MyGameMenuBase.PauseGame(true);
        MyGameMenuBase.myGameMenu.textRMoney.text = "$" + price;
        MyGameMenuBase.myGameMenu.textRPMoney.text = "$" + MyGameSaver.PlayerMoney;

        // Listeners are cleared first so that a handler bound on an earlier visit does not also
        // fire on this purchase.
        MyGameMenuBase.myGameMenu.btnRpointBuy.onClick.Clear();
        if (stationType == StationType.Ammo)
        {
            MyGameMenuBase.ShowPanel("PanelRA");
            int id = MyGameSaver.GetSelectedCar(MyGameSaver.PlayerCCar).cu[0];
            // cu[0] is the selected car's weapon index, and a negative value means no weapon. In
            // that case the button stays disabled and the method returns before the price check
            // below could enable it again.
            if (id >= 0)
            MyGameMenuBase.myGameMenu.btnRpointBuy.onClick.Add(new EventDelegate(AddA));
            else
            {
                MyGameMenuBase.myGameMenu.btnRpointBuy.isEnabled = false;
                return;
            }
        }
        else
        {
            MyGameMenuBase.ShowPanel("PanelRH");
            MyGameMenuBase.myGameMenu.btnRpointBuy.onClick.Add(new EventDelegate(AddH));
        }
        // The button is enabled only when the player can afford the item. For example, a price of
        // 100 with 80 money leaves it disabled.
        MyGameMenuBase.myGameMenu.btnRpointBuy.isEnabled = (price <= MyGameSaver.PlayerMoney);
    }

    public void AddA()
    {
        GetComponent<AudioSource>().Play();
        MyGameSaver.PlayerMoney -= price;
        FindObjectOfType<WeaponController>().AddAmmo(101);
        MyGameMenuBase.myGameMenu.BtnRpointCancel();
        MyGameManager.instance.SaveCPlayer();
    }
    public void AddH()
    {
        GetComponent<AudioSource>().Play();
        MyGameSaver.PlayerMoney -= price;
        FindObjectOfType<PlayerHealth>().AddHealth(1000);
        MyGameMenuBase.myGameMenu.BtnRpointCancel();
        MyGameManager.instance.SaveCPlayer();
    }




}
