using UnityEngine;
/// <summary>
/// A falling block of the wheel game: caught when the wheel's part that meets it shows the same sprite.
/// </summary>
public class PWBlock : MonoBehaviour
{
    public Sprite[] typeSprites;    // one per type, as on the wheel's parts

    public void typeSet(int theType)
    {
        GetComponent<SpriteRenderer>().sprite = typeSprites[theType];
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        // a copy of the prefab holds no scene references
        PWControl pControl = FindObjectOfType<PWControl>();
        if (other.GetComponent<SpriteRenderer>().sprite == GetComponent<SpriteRenderer>().sprite)
        {
            pControl.aBlockCatch();
        }
        else
        {
            pControl.failCatch();
        }
        pControl._Spawnner.reuseThisBlock(gameObject);
    }
}
