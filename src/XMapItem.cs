/*
 * Defines the undo data: XMapItem is one board snapshot, and XMapStorageData is the list of
 * snapshots plus the undo allowance. Storage goes through the public get/set properties, so
 * ItemData copies the list out as an array and refills it on load. LastItem and ItemCount are
 * marked XmlIgnore.
 */
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;

public class XMapItem : XFramework.XStorageData
{
	private int[] m_chessBoard = new int[16];
	private int[] m_prepPoints = new int[2];

	public int[] CheckBoard {
		get{
			return m_chessBoard;
		}
		set {
			m_chessBoard = value;
		}
	}

	public int[] PrepPoints {
		get {
			return m_prepPoints;
		}
		set {
			m_prepPoints = value;
		}
	}

	public int ShatteredCount { get; set; }
	public int TransformCount { get; set; }
	public int ReplaceCount{ get; set; }
	public int Score { get; set; }
	public int SevenMultiple { get; set;}
}

public class XMapStorageData : XFramework.XStorageData
{
	private List<XMapItem> m_items;

	public XMapStorageData()
	{
		m_items = new List<XMapItem> ();
	}

	public XMapItem[] ItemData
	{
		get{ 
			return m_items.ToArray ();
		}
		set {
			m_items.Clear ();
			for (int i = 0; i < value.Length; i++) {
				m_items.Add (value [i]);
			}
		}
	}

	IList<XMapItem> Items { get; set; }

	public int ReturnCount { get; set; }

	[XmlIgnore]
	public XMapItem LastItem {
		get{ 
			XMapItem item = null;
			if (m_items.Count > 0) {
				item = m_items [m_items.Count - 1];
			}
			return item;
		}
	}

	[XmlIgnore]
	public int ItemCount { get{ return m_items.Count;}}

	public void Init()
	{
		ReturnCount = 3;
	}

	/// <summary>
	/// Keeps at most four snapshots; adding a fifth drops the oldest, at index 0.
	/// </summary>
	public void AddItem(XMapItem item)
	{
		m_items.Add (item);
		if (m_items.Count > 4) {
			m_items.RemoveAt (0);
		}
	}

	/// <summary>
	/// Returns null when the list is empty; otherwise it removes and returns the newest snapshot.
	/// </summary>
	public XMapItem PopItem()
	{
		XMapItem item = LastItem;
		if (item != null) {
			m_items.Remove (item);
		}
		return item;
	}

	public void Clear()
	{
		m_items.Clear ();
		// Clearing also restores ReturnCount to three through Init.
		Init ();
	}
}
