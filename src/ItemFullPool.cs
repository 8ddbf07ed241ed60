/*
 * Keeps maxApple apples, built once in Awake, and moves them between a free list and a used list.
 * CreateAppleOnTargetItem first pulls every apple back into the free list, then lays the requested
 * number on random slots of a nine-slot ring around the target. A knife hit returns one apple
 * through ChangeUsedToPoolWhenColliderWithKnife, and FlyingUsed gives the apples still in use
 * physics bodies.
 */
using System.Collections.Generic;
using UnityEngine;

public class ItemFullPool : MonoBehaviour
{
	public GameObject ItemFullPrefab;
	public List<GameObject> PoolItem;

	public List<GameObject> PoolItemUsed;
	/// <summary>
	/// Every apple ever made, used to rebuild the free list when a round resets.
	/// </summary>
	private List<GameObject> listAllapple;

	public int maxApple = 10;

	private void Awake()
	{
		PoolItem = new List<GameObject>();
		PoolItemUsed = new List<GameObject>();
		listAllapple = new List<GameObject>();
		Create();
	}

	private void Create()
	{
		for (int i = 0; i < maxApple; i++)
		{
			GameObject apple = Object.Instantiate(ItemFullPrefab, new Vector3(-10f, -10f, -100f), Quaternion.Euler(0f, 0f, 180f));
			apple.transform.SetParent(transform, false);
			apple.SetActive(false);
			PoolItem.Add(apple);
			listAllapple.Add(apple);
		}
	}

	public void CreateAppleOnTargetItem(int appleActive)
	{
		ChangeToPoolWhenWin();
		if (appleActive == 0)
		{
			return;
		}
		GameObject appleParent = transform.parent.parent.GetChild(1).GetChild(2).gameObject;
		int slots = 9;
		List<int> list = new List<int>();
		if (appleActive != slots)
		{
			// Draws stop at 100, so an unlucky run or a count above nine places fewer apples than
			// asked.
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
			while (list.Count != appleActive && draws < 100);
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
			// Slot j sits j ninths of a turn clockwise from the top: slot 3 is 120 degrees, giving
			// x ≈ 1.99 and y = -1.15.
			float angle = 2f * Mathf.PI * j / slots;
			float x = 2.3f * Mathf.Sin(angle);
			float y = 2.3f * Mathf.Cos(angle);
			GameObject apple = PoolItem[0];
			apple.SetActive(true);
			apple.transform.localPosition = new Vector3(x, y, 0f);
			// Turned by the slot angle in degrees, so each apple faces the target centre.
			apple.transform.localRotation = Quaternion.Euler(0f, 0f, 180f - Mathf.Rad2Deg * angle);
			// SetParent with false keeps the local pose just set, which is now relative to the
			// apple holder.
			apple.transform.SetParent(appleParent.transform, false);
			PoolItem.RemoveAt(0);
			PoolItemUsed.Add(apple);
		}
		appleParent.transform.localRotation = Quaternion.Euler(0f, 0f, 20f);
	}

	public void FlyingUsed()
	{
		for (int i = 0; i < PoolItemUsed.Count; i++)
		{
			PoolItemUsed[i].AddComponent<Rigidbody2D>();
			PoolItemUsed[i].AddComponent<DestroyItem>();
		}
	}

	public void ChangeToPoolWhenWin()
	{
		PoolItemUsed.Clear();
		PoolItem.Clear();
		for (int i = 0; i < listAllapple.Count; i++)
		{
			GameObject apple = listAllapple[i];
			// A body is added if one is missing so the velocity reset always finds one; Destroy
			// then removes it and any DestroyItem after the current frame's update.
			if (apple.GetComponent<Rigidbody2D>() == null)
			{
				apple.AddComponent<Rigidbody2D>();
			}
			apple.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
			Object.Destroy(apple.GetComponent<Rigidbody2D>());
			Object.Destroy(apple.GetComponent<DestroyItem>());
			apple.transform.localPosition = new Vector3(-10f, -10f, -100f);
			apple.transform.SetParent(GameObject.Find("TempParent").transform, false);
			PoolItem.Add(apple);
		}
		for (int j = 0; j < PoolItem.Count; j++)
		{
			PoolItem[j].transform.SetParent(transform, false);
		}
	}

	public void ChangeUsedToPoolWhenColliderWithKnife(GameObject current)
	{
		current.transform.SetParent(transform, false);
		current.transform.localPosition = new Vector3(-10f, -10f, -100f);
		current.SetActive(false);
		PoolItemUsed.Remove(current);
		PoolItem.Add(current);
	}
}
