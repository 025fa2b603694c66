/*
 * Each frame, bobs the pet between y -378 and -358 at 0.3 per frame and eases it toward 60 units
 * right of "mover_bar", one less in z.
 */
using UnityEngine;

public class pet_moving_script : MonoBehaviour
{
    public GameObject hero;

    private bool down;
    private float posY;
    private float depth;

    void Start ()
    {
        posY = gameObject.transform.localPosition.y;
        down = true;
    }

    void Awake()
    {
        // Awake runs before Start, so hero is set before the first Update.
        BaseGame.petMove = GetComponent<pet_moving_script>();
        hero = GameObject.Find("mover_bar");
    }
    
	void Update ()
    {
        if(down)
        {
            posY -= 0.3f;
        }
        else
        {
            posY += 0.3f;
        }

        depth = hero.transform.localPosition.z;
        // Covers 15% of the remaining gap each frame: a gap of 100 moves it 15, then 12.75.
        var stepX = 0.15f * (hero.transform.localPosition.x + 60 - gameObject.transform.localPosition.x);
        gameObject.transform.localPosition = new Vector3(gameObject.transform.localPosition.x + stepX, posY, depth-1);
        
        if(gameObject.transform.localPosition.y < -378)
        {
            down = false;
        }
        else if(gameObject.transform.localPosition.y > -358)
        {
            down = true;
        }
	}
}
