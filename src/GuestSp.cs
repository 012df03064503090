using UnityEngine;

/// <summary>
/// The clickable flower bubble over a customer; tapping it sells the flower and sends the customer
/// away.
/// </summary>
public class GuestSp : MonoBehaviour
{
    public SpriteRenderer sp;
    Guest _guest;
    bool isClick;
    public void Init(Guest guest, Sprite sprite)
    {
        _guest = guest;
        sp.sprite = sprite;
        isClick = false;
    }

    void OnMouseDown()
    {
        // isClick is reset only in Init, so one tap per shown flower.
        if (!isClick)
        {
            isClick = true;
            _guest.Sell();
            _guest.MoveEnd();
            gameObject.SetActive(false);
        }
    }
}
