using UnityEngine;

public class testSp : MonoBehaviour {
    public SpriteRenderer sr;
    public Sprite sp;
    private void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            ChangeSp();
        }
    }
    /// <summary>
    /// Scales the sprite so its drawn width is always 2 units, keeping aspect; c times width always
    /// prints 2.
    /// </summary>
    private void ChangeSp()
    {
        sr.sprite = sp;
        var width = sp.bounds.size.x;
        var height = sp.bounds.size.y;
        var c = 2 / width;
        print(c*width);
        sr.size = new Vector2(width * c, height * c);
    }
}
