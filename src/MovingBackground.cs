/*
 * Scrolls a row of background tiles endlessly. init instantiates one tile per image, and move
 * shifts every tile each frame. Once the scrolled distance reaches one tile width, transpos moves
 * the next tile in rotation to the far end of the row.
 */
using UnityEngine;

public class MovingBackground
{
	public string id;
	public Vector3 offset;
	public float width;
	public float speed;
	public float direction;
	public GameObject[] images;
	public bool enable;
	private int count;
	private float distance;
	private int index;
	public GameObject[] insts;
	private Transform parent;

	private MovingBackground()
	{
	}

	public MovingBackground(MovingBackgroundInfo setting)
	{
		id = setting.id;
		offset = setting.offset;
		width = setting.width;
		speed = setting.speed;
		direction = setting.direction;
		images = setting.images;
		enable = setting.enable;
	}

	public void init(Transform p)
	{
		bool isDoubled = false;
		count = images.Length;
		if (count == 0)
		{
			enable = false;
		}
		else
		{
			// Two images become four tiles in the order 0, 1, 0, 1; with no images, scrolling is
			// disabled and no tiles are created.
			if (count == 2)
			{
				count = 4;
				isDoubled = true;
			}
			insts = new GameObject[count];
		}
		parent = p;
		distance = 0f;
		index = 0;
		for (int i = 0; i < count; ++i)
		{
			if (isDoubled && i >= 2)
			{
				instOne(i - 2, i);
			}
			else
			{
				instOne(i, i);
			}
		}
	}

	public void setParent(Transform parent)
	{
		foreach (GameObject inst in insts)
		{
			inst.transform.parent = parent;
		}
	}

	public void instOne(int i, int j)
	{
		GameObject inst = Object.Instantiate<GameObject>(images[i]);
		// Tiles are laid side by side against the scroll direction: with offset.x 0 and width 10,
		// tile j starts at direction * 10j.
		inst.transform.position = new Vector3(-direction * (offset.x - j * width), offset.y, offset.z);
		inst.transform.parent = parent;
		insts[j] = inst;
	}

	public void move()
	{
		if (enable && count > 0)
		{
			foreach (GameObject inst in insts)
			{
				inst.transform.Translate(new Vector3(-direction * speed * Time.deltaTime, 0f, 0f));
			}
			distance += speed * Time.deltaTime;
			if (Mathf.Abs(distance) >= width)
			{
				// Subtracting rather than zeroing keeps the overshoot, so the jumps stay in step
				// with the tiles' movement.
				distance -= width;
				transpos();
			}
		}
	}

	public void transpos()
	{
		GameObject inst = insts[index];
		// With four tiles of width 10, the tile jumps 40 units, which lands it just past the last
		// tile; index then wraps to 0 after the last one.
		inst.transform.Translate(new Vector3(direction * count * width, 0f, 0f));
		++index;
		if (index == insts.Length)
		{
			index = 0;
		}
	}
}
