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
    /// Scales the sprite so its drawn width is always 2 units, keeping aspect; scale times width always
    /// prints 2.
    /// </summary>
    private void ChangeSp()
    {
        sr.sprite = sp;
        var width = sp.bounds.size.x;
        var height = sp.bounds.size.y;
        var scale = 2 / width;
        print(scale*width);
        sr.size = new Vector2(width * scale, height * scale);
    }
}
