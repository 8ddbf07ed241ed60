/*
 * Drives one thrown knife through its contacts. Passing the target trigger makes its collider
 * solid, and the collision that follows sticks the knife to the target, scores it and calls
 * GameWin. Touching a knife already tagged "used" runs GameOver, which hands off to a second
 * chance when one exists. Update spins the knife once GameOver or AddVelocityWhenWin sets a flag.
 */
using UnityEngine;

public class KnifeCollider : MonoBehaviour
{
	private bool isRotate;

	private bool randomRotate;

	private float zRotate;

	private void OnCollisionEnter2D(Collision2D c)
	{
		if (c.gameObject.tag == "used" && transform.parent.GetChild(1).name != "KnifeParent")
		{
			GameOver();
		}
		else if (c.gameObject.tag == "target" && !GetComponentInParent<SceneController>().isGameover)
		{
			KnifeHitTarget(c);
		}
	}

	private void KnifeHitTarget(Collision2D c)
	{
		// The "used" tag sends any later knife that touches this one down the game-over path.
		transform.tag = "used";
		c.transform.parent.parent.GetChild(3).GetComponent<ParticleSystem>().Play();
		GetComponent<Rigidbody2D>().velocity = Vector3.zero;
		GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
		// Now kinematic and parented to the target's child, the knife turns with the target.
		transform.parent = c.transform.parent.GetChild(1);
		c.transform.parent.GetComponent<TargetRotate>().isChangeRorate = true;
		c.transform.parent.GetComponent<TargetRotate>().timeChange = 0.5f;
		GetComponentInParent<ScoreManager>().AddScore();
		if (!GetComponentInParent<SceneController>().isGameover)
		{
			GetComponentInParent<GameManager>().GameWin();
		}
	}

	private void GameOver()
	{
		if (GetComponentInParent<GameManager>().isWin)
		{
			return;
		}
		transform.tag = "knife";
		transform.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
		GetComponentInParent<GameManager>().target.GetComponent<TargetRotate>().enabled = false;
		print("Game Over");
		transform.GetComponent<Rigidbody2D>().freezeRotation = false;
		GetComponent<BoxCollider2D>().enabled = false;
		// With a second chance the knife only falls free, with no game-over sound, no scene call
		// and no spin.
		if (GetComponentInParent<SceneController>().DetectSecondChance())
		{
			GetComponentInParent<SceneController>().ActiveSecondChance();
			return;
		}
		GetComponentInParent<SceneController>().Playaudio(3);
		GetComponentInParent<SceneController>().GameOver();
		isRotate = true;
		transform.GetComponent<Rigidbody2D>().velocity = new Vector3(0f, -30f, 0f);
	}

	private void OnTriggerEnter2D(Collider2D c)
	{
		// Apples count only while the knife is still tagged "knife", that is, while it is in
		// flight and before it sticks.
		if (c.tag == "item" && gameObject.tag == "knife")
		{
			GetComponentInParent<SceneController>().Playaudio(4);
			GameObject.Find("Pool").transform.GetChild(2).GetComponent<ItemFullPool>()
				.ChangeUsedToPoolWhenColliderWithKnife(c.gameObject);
			GameObject.Find("Pool").transform.GetChild(3).GetComponent<HalfApplePool>()
				.ActiveItem();
			GetComponentInParent<ScoreManager>().AddApple();
			c.gameObject.SetActive(false);
		}
		else if (c.tag == "used")
		{
			GameOver();
		}
		else if (c.tag == "targettrigger")
		{
			// Turning off the trigger lets the next contact with the target arrive through
			// OnCollisionEnter2D, where the hit is scored.
			GetComponent<BoxCollider2D>().isTrigger = false;
			GetComponentInParent<SceneController>().Playaudio(1);
			c.transform.parent.parent.GetComponent<Animator>().SetTrigger("col");
		}
	}

	private void Update()
	{
		Rotate();
	}

	private void Rotate()
	{
		if (isRotate)
		{
			// Velocity is set again every frame, so the knife keeps dropping at 30 units per
			// second while it spins up to 10 degrees a frame.
			transform.GetComponent<Rigidbody2D>().velocity = new Vector3(0f, -30f, 0f);
			transform.Rotate(new Vector3(0f, 0f, Random.Range(0f, 10f)));
		}
		else if (randomRotate)
		{
			transform.Rotate(new Vector3(0f, 0f, zRotate));
		}
	}

	public void AddVelocityWhenWin(int maxKnifeUsed, int index)
	{
		randomRotate = true;
		GetComponent<BoxCollider2D>().enabled = false;
		GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
		GetComponent<Rigidbody2D>().gravityScale = 0.5f;
		GetComponent<Rigidbody2D>().freezeRotation = false;
		float x = 0f;
		float y = 0f;
		float leftX = Random.Range(-15f, -10f);
		float rightX = Random.Range(10f, 15f);
		float upY = Random.Range(10f, 20f);
		float downY = Random.Range(-20f, -10f);
		// Integer half of the count splits the knives: with 5, indices 0 and 1 fly up and 2 to 4
		// fall, while Random.Range(0, 2) picks left or right evenly.
		if (index < maxKnifeUsed / 2)
		{
			y = upY;
		}
		else
		{
			y = downY;
		}
		int side = Random.Range(0, 2);
		if (side == 0)
		{
			x = leftX;
		}
		else
		{
			x = rightX;
		}
		GetComponent<Rigidbody2D>().velocity = new Vector2(x, y);
		zRotate = Random.Range(-5f, 5f);
	}
}
