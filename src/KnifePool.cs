/*
 * Keeps thirty knife objects made in Awake and parked far below the view at (0, -100, -100).
 * getKnife readies the first free knife for throwing but leaves it in the free list, so
 * ChangeToPoolUse must follow before the next throw or the same knife comes back.
 * CreateKnifeOnTarget resets every knife, then places the requested number on a nine-slot ring
 * around the target as fixed obstacles.
 */
using System.Collections.Generic;
using UnityEngine;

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
			GameObject knife = Object.Instantiate(OjbPrefab, origin, Quaternion.identity);
			knife.transform.parent = transform;
			knife.SetActive(false);
			PoolPrefab.Add(knife);
			listAll.Add(knife);
		}
	}

	public void getKnife(Sprite s)
	{
		int index = 0;
		PoolPrefab[index].SetActive(true);
		// Each throw adds a fresh KnifeCollider, and ChangeUsedToPool destroys it again when a
		// round resets.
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

	private void ChangeUsedToPool()
	{
		poolUsed.Clear();
		PoolPrefab.Clear();
		for (int i = 0; i < listAll.Count; i++)
		{
			GameObject knife = listAll[i];
			knife.transform.localPosition = origin;
			knife.transform.SetParent(GameObject.Find("TempParent").transform, false);
			knife.GetComponent<Animator>().enabled = false;
			knife.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
			knife.GetComponent<Rigidbody2D>().velocity = Vector3.zero;
			knife.transform.tag = "knife";
			knife.GetComponent<BoxCollider2D>().enabled = true;
			// Knives return to trigger mode so the target trigger can switch them solid again on
			// the next throw.
			knife.GetComponent<BoxCollider2D>().isTrigger = true;
			knife.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
			knife.SetActive(false);
			if (knife.GetComponent<KnifeCollider>() != null)
			{
				Object.Destroy(knife.GetComponent<KnifeCollider>());
			}
			// getColor keeps the colour and restores full alpha.
			knife.GetComponent<SpriteRenderer>().color = getColor(knife.GetComponent<SpriteRenderer>().color);
			knife.GetComponent<Rigidbody2D>().freezeRotation = true;
			PoolPrefab.Add(knife);
		}
		for (int j = 0; j < PoolPrefab.Count; j++)
		{
			PoolPrefab[j].transform.SetParent(transform, false);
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
		GameObject knifeParent = transform.parent.parent.GetChild(1).GetChild(1).gameObject;
		int slots = 9;
		List<int> list = new List<int>();
		if (knifeOntarget != slots)
		{
			// As with the apples, distinct slots are drawn with a cap of 100 draws.
			int draws = 0;
			do
			{
				int slot = Random.Range(0, slots);
				if (!list.Contains(slot))
				{
					list.Add(slot);
				}
				draws++;
			}
			while (list.Count != knifeOntarget && draws < 100);
		}
		else
		{
			for (int i = 0; i < slots; i++)
			{
				list.Add(i);
			}
		}
		for (int j = 0; j < slots; j++)
		{
			if (!list.Contains(j))
			{
				continue;
			}
			float angle = 2f * Mathf.PI * j / slots;
			// Radius 2 sits inside the apple ring's 2.3; slot 0 lands at (0, 2) turned 180
			// degrees, pointing at the centre.
			float x = 2f * Mathf.Sin(angle);
			float y = 2f * Mathf.Cos(angle);
			GameObject knife = PoolPrefab[0];
			knife.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
			knife.GetComponent<BoxCollider2D>().isTrigger = false;
			// Kinematic, solid and tagged "used", these knives end the game when a thrown knife
			// touches them.
			knife.tag = "used";
			knife.GetComponent<SpriteRenderer>().sprite = defaultKnifeOntarget;
			knife.transform.localPosition = new Vector3(x, y, 0f);
			knife.transform.localRotation = Quaternion.Euler(0f, 0f, 180f - Mathf.Rad2Deg * angle);
			// SetParent with false keeps the local placement set above, now relative to the knife
			// holder.
			knife.transform.SetParent(knifeParent.transform, false);
			knife.SetActive(true);
			poolUsed.Add(knife);
			PoolPrefab.Remove(knife);
		}
	}
}
