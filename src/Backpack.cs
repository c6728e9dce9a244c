/*
 * Keeps a grid of storage slots for artifacts and lets callers swap artifacts in them or find an
 * empty one. Awake sizes the grid and then builds the static slot list. It either adopts
 * StorageSlot children already present, numbered in hierarchy order, or clones the template into a
 * rows-by-columns layout and stretches the background to fit. Every Backpack instance shares that
 * list, so it holds the slots registered last.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
public class Backpack : MonoBehaviour {

    public GameObject template;
    public UIWidget background;

    /// <summary>
    /// Overwritten in Awake with maxRows * maxColumns, so the 8 only holds before Awake runs.
    /// </summary>
    internal int maxItemCount = 8;

    public int maxRows = 4;
    public int maxColumns = 4;

    public int spacing = 128;
    public int padding = 10;

    internal static List<StorageSlot> storageSlots = new List<StorageSlot>();

    // Use this for initialization
    void Awake() 
	{
        maxItemCount = maxRows * maxColumns;
		clearStorageSlots();
	}
	
	/// <summary>
	/// Returns the artifact the numbered slot held before the swap; a number at or beyond
	/// maxItemCount leaves the grid untouched and hands the given item back.
	/// </summary>
	public Artifact Replace(int slotNumber, Artifact item)
	{
		if (slotNumber < maxItemCount)
		{
			StorageSlot slot = GetStorageSlot(slotNumber);
			return Replace(slot, item);
		}
		
		return item;
	}
	
	public Artifact Replace(StandartItemSlot slot, Artifact item)
	{
		Artifact result = slot.artifact;
		
		slot.SetArtifact(item);
		
		return result;
	}
	
    private StorageSlot GetStorageSlot(int slotNumber)
    {
        foreach (StorageSlot slot in storageSlots)
        {
            if (slot.slotNumber == slotNumber)
            {
                return slot;
            }
        }
        return null;
    }

    /// <summary>
    /// Returns the first slot in list order whose artifact is null, or null when every slot is
    /// occupied.
    /// </summary>
    internal static StorageSlot GetFreeSlot()
    {
        foreach (StorageSlot slot in storageSlots)
        {
            if (slot.artifact == null)
            {
                return slot;
            }
        }
        return null;
    }

	internal void clearStorageSlots()
	{
		storageSlots = new List<StorageSlot>();
		if (storageSlots != null && storageSlots.Count > 0)
		{
			Debug.Log("Resetting");
			foreach (StorageSlot slot in storageSlots)
			{
				slot.reset();
			}
		} else {
			if (transform.GetComponentInChildren<StorageSlot>() != null)
			{
				
				int count = 0;
				foreach (StorageSlot slot in transform.GetComponentsInChildren<StorageSlot>())
				{
					storageSlots.Add (slot);
					if (slot != null)
					{
						slot.backpack = this;
						slot.slotNumber = count;
						slot.reset();
						count++;
					}
				}
			} else {
				Debug.Log("Creating children");
				storageSlots = new List<StorageSlot>();
				if (template != null)
				{
					int current = 0;
		            Bounds bounds = new Bounds();
					for (int i = 0; i < maxRows; ++i)
					{
						for (int j = 0; j < maxColumns; ++j)
						{
							GameObject obj = NGUITools.AddChild(gameObject, template);
							Transform t = obj.transform;
							// Centres cell (i, j) by offsetting half a spacing; with padding 10
							// and spacing 128, cell i=0, j=1 sits at (202, -74), rows running
							// downward.
							t.localPosition = new Vector3(padding + (j + 0.5f) * spacing, -padding - ((i + 0.5f) * spacing), 0f);
							StorageSlot slot = obj.GetComponent<StorageSlot>();
							storageSlots.Add (slot);
							
							if (slot != null) 
							{
                                slot.backpack = this;
                                slot.slotNumber = current;
							}
							
							// Grows the bounds to this cell's outer corner with padding on both
							// sides; in a 4x4 grid the last corner is (532, -532), so the
							// background becomes 532 by 532.
							bounds.Encapsulate(new Vector3(padding*2f + ((j+1)*spacing), -(padding*2f) - ((i+1)*spacing), 0f));
							
							
	                        // The early return skips the scaling after the loops, so the
	                        // background is scaled here first.
	                        if (++current >= maxItemCount) 
							{
								if (background != null)
								{
	                            	background.transform.localScale = bounds.size;
								}
	                            return;
	                        }
						}
					}
					if (background != null)
					{
						background.transform.localScale = bounds.size;
					}
				}
			}
		}
    }
}
