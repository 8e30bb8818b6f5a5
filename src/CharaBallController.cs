/*
 * Moves a ball sprite each physics step along a direction at a decaying speed.
 * GameSimulator.instance.IsColliding can adjust the target position and report hits; leaving the
 * ±200 square also counts as a hit. A hit flips the matching x or y component of the direction.
 * Shoot sets speed and direction to start a new motion.
 */
using UnityEngine;

public class CharaBallController : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
	
	void FixedUpdate () {
        // Speed is a per-step displacement that drops by 20 per second of step time. With a 0.02 s
        // step it falls by 0.4 each step, so Shoot(10, ...) stops moving after 25 steps.
        speed -= Time.deltaTime * 20f;
        if (speed < 0f)
        {
            speed = 0f;
            return;
        }
        Vector3 dir = direction;
        Vector3 pos = this.transform.localPosition + dir * speed;
        bool collidedY, collidedX;
        collidedX = collidedY = false;
        GameSimulator.instance.IsColliding(this, ref pos, ref collidedX, ref collidedY);
        if(pos.x > 200f) { collidedX = true; pos.x = 200f; }
        if(pos.x < -200f) { collidedX = true; pos.x = -200f; }
        if(pos.y > 200f) { collidedY = true; pos.y = 200f; }
        if(pos.y < -200f) { collidedY = true; pos.y = -200f; }
        if (collidedX)
        {
            dir.x = -dir.x;
        }
        if (collidedY)
        {
            dir.y = -dir.y;
        }
        direction = dir;
        this.transform.localPosition = pos;
        if(collidedX || collidedY)
        {
            CoopMockScene.instance.Log("COLL " + speed + " " + direction + " " + pos);
        }
	}

    public UISprite sprite { get; protected set; }
    public float radius { get { return sprite.localSize.x / 2f; } }
    public bool isMoving { get { return speed > 0f; } }
    public float speed { get; private set; }
    public Vector2 direction { get; private set; }
    void Awake()
    {
        sprite = this.GetComponent<UISprite>();
    }

    public void Shoot(float p_speed, Vector2 p_direction)
    {
        speed = p_speed;
        direction = p_direction;
    }
}
