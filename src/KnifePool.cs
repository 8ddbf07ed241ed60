using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pool of 30 knives; listAll keeps every knife, PoolPrefab the free ones and poolUsed the knives
/// in play.
/// </summary>
public class KnifePool : MonoBehaviour
{
	public GameObject OjbPrefab;

	public List<GameObject> PoolPrefab;

	public List<GameObject> poolUsed;

	public List<GameObject> listAll;

	private Vector3 origin;

	private int maxPool = 30;

	public Sprite defaultKnifeOntarget;

	private GameObject currentKnife;

	private void Awake()
	{
		origin = new Vector3(0f, -100f, -100f);
		PoolPrefab = new List<GameObject>();
		poolUsed = new List<GameObject>();
		listAll = new List<GameObject>();
		Create();
	}

	private void Create()
	{
		for (int i = 0; i < maxPool; i++)
		{
			GameObject gameObject = Object.Instantiate(OjbPrefab, origin, Quaternion.identity);
			gameObject.transform.parent = base.transform;
			gameObject.SetActive(false);
			PoolPrefab.Add(gameObject);
			listAll.Add(gameObject);
		}
	}

	/// <summary>
	/// Only prepares the first free knife; it stays in PoolPrefab until ChangeToPoolUse is called.
	/// </summary>
	public void getKnife(Sprite s)
	{
		int index = 0;
		PoolPrefab[index].gameObject.SetActive(true);
		// Each use adds a new KnifeCollider, which ChangeUsedToPool removes again.
		PoolPrefab[index].AddComponent<KnifeCollider>();
		PoolPrefab[index].GetComponent<Animator>().enabled = true;
		PoolPrefab[index].transform.localScale = new Vector3(1f, 1f, 1f);
		PoolPrefab[index].GetComponent<SpriteRenderer>().sprite = s;
	}

	public void ChangeToPoolUse(GameObject o)
	{
		poolUsed.Add(o);
		PoolPrefab.Remove(o);
	}

	/// <summary>
	/// Resets every knife to its thrown-knife state: trigger collider, dynamic body, tag knife,
	/// full alpha.
	/// </summary>
	private void ChangeUsedToPool()
	{
		poolUsed.Clear();
		PoolPrefab.Clear();
		for (int i = 0; i < listAll.Count; i++)
		{
			GameObject gameObject = listAll[i];
			gameObject.transform.localPosition = origin;
			gameObject.transform.transform.SetParent(GameObject.Find("TempParent").transform, false);
			gameObject.GetComponent<Animator>().enabled = false;
			gameObject.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
			gameObject.GetComponent<Rigidbody2D>().velocity = Vector3.zero;
			gameObject.transform.tag = "knife";
			gameObject.GetComponent<BoxCollider2D>().enabled = true;
			gameObject.GetComponent<BoxCollider2D>().isTrigger = true;
			gameObject.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
			gameObject.SetActive(false);
			if (gameObject.GetComponent<KnifeCollider>() != null)
			{
				Object.Destroy(gameObject.GetComponent<KnifeCollider>());
			}
			// Brings alpha back to 1 and keeps the RGB values.
			gameObject.GetComponent<SpriteRenderer>().color = getColor(gameObject.GetComponent<SpriteRenderer>().color);
			gameObject.GetComponent<Rigidbody2D>().freezeRotation = true;
			PoolPrefab.Add(gameObject);
		}
		for (int j = 0; j < PoolPrefab.Count; j++)
		{
			PoolPrefab[j].transform.SetParent(base.transform, false);
		}
	}

	private Color getColor(Color g)
	{
		return new Color(g.r, g.g, g.b, 1f);
	}

	public void CreateKnifeOnTarget(int knifeOntarget)
	{
		ChangeUsedToPool();
		if (knifeOntarget == 0)
		{
			return;
		}
		// Pre-placed knives use the same nine-slot layout as the apples, at radius 2 instead of
		// 2.3.
		GameObject gameObject = base.transform.parent.parent.GetChild(1).GetChild(1).gameObject;
		int num = 9;
		List<int> list = new List<int>();
		if (knifeOntarget != 9)
		{
			int num2 = 0;
			do
			{
				int item = Random.Range(0, 9);
				if (!list.Contains(item))
				{
					list.Add(item);
				}
				num2++;
			}
			while (list.Count != knifeOntarget && num2 < 100);
		}
		else
		{
			for (int i = 0; i < 9; i++)
			{
				list.Add(i);
			}
		}
		for (int j = 0; j < num; j++)
		{
			if (!list.Contains(j))
			{
				continue;
			}
			float f = 6.28318548f * (float)j / (float)num;
			float x = 2f * Mathf.Sin(f);
			float y = 2f * Mathf.Cos(f);
			GameObject gameObject2 = PoolPrefab[0].gameObject;
			gameObject2.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
			gameObject2.GetComponent<BoxCollider2D>().isTrigger = false;
			// Tagged used and made kinematic and solid, so a thrown knife that hits one ends the
			// game.
			gameObject2.tag = "used";
			gameObject2.GetComponent<SpriteRenderer>().sprite = defaultKnifeOntarget;
			gameObject2.transform.localPosition = new Vector3(x, y, 0f);
			gameObject2.transform.localRotation = Quaternion.Euler(0f, 0f, 180f - 57.29578f * f);
			gameObject2.transform.SetParent(gameObject.transform, false);
			gameObject2.SetActive(true);
			poolUsed.Add(gameObject2);
			PoolPrefab.Remove(gameObject2);
		}
	}
}
