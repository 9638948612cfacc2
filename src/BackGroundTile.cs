using UnityEngine;

public class BackGroundTile : MonoBehaviour
{
    public int hitPoints;

    SpriteRenderer sprite;
    public void TakeDamage(int damage)
    {
        // Every hit adds 100, whatever the damage or remaining hit points.
        Helper.AddScore(100);
        hitPoints -= damage;
        MakeLighter();
    }
    // Start is called before the first frame update
    void Start()
    {
        sprite = GetComponent<SpriteRenderer>();
    }
    void MakeLighter()
    {
      Color color=  sprite.color;
        // Alpha halves per hit: 1, 0.5, 0.25.
        float newAlpha = color.a * .5f;

        sprite.color =new Color(color.r, color.g, color.b,newAlpha);
    }

    // Update is called once per frame
    void Update()
    {
        // Removal happens on the next frame, not inside TakeDamage.
        if (hitPoints<=0)
        {
            Destroy(gameObject);
        }
    }
}
