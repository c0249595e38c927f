/*
 * Keeps a persisted undo history of board snapshots. Init loads the stored XMapStorageData, or
 * creates a new one with three undos. Snapshot copies the current XGameModel state into a new
 * XMapItem, and PeekItem and PopLastItem read the history back newest first. StorageMapData writes
 * the whole history to storage. SubReturnCount spends one undo, and ResetMapData empties the
 * history and saves it at once.
 */
using System.Xml.Serialization;
using UnityEngine;
using XFramework;

public class XDataModel : XModel
{
	private XMapStorageData m_storageData;
	private string fileName = "mapData";

	/// <summary>
	/// True only while undos remain and at least one snapshot exists to go back to.
	/// </summary>
	public bool CanReturn { get{ return ReturnCount > 0 && m_storageData.ItemCount > 0;}}
	public int ReturnCount { get{ return m_storageData.ReturnCount; }}

	public override void Init()
	{
		base.Init ();
		XStorageManager manager = XGameFacade.Instance.GetManager<XStorageManager> ();
		m_storageData = manager.Read<XMapStorageData> (fileName, true);
		// A loaded history keeps its saved ReturnCount; only a newly created one gets three
		// through Init.
		if (m_storageData == null) {
			m_storageData = new XMapStorageData ();
			m_storageData.Init ();
		}
	}

	public XMapItem PopLastItem()
	{
		return m_storageData.PopItem ();
	}

	public XMapItem PeekItem()
	{
		return m_storageData.LastItem;
	}

	public void Snapshot()
	{
		XMapItem item = new XMapItem ();
		XGameModel model = XGameFacade.Instance.GetModel<XGameModel> ();
		item.PrepPoints [0] = model.GetPrepPoint (0);
		item.PrepPoints [1] = model.GetPrepPoint (1);
		for (int i = 0; i < item.CheckBoard.Length; i++) {
			item.CheckBoard[i] = model.GetPoint (i);
		}
		item.ShatteredCount = model.ShatteredCount;
		item.TransformCount = model.TransformCount;
		item.ReplaceCount = model.ReplaceCount;
		item.SevenMultiple = model.SevenMultiple;
		item.Score = model.MaxScore;
		// AddItem keeps at most four snapshots, so older ones drop out as new ones arrive.
		m_storageData.AddItem (item);
	}

	public void StorageMapData()
	{
		XStorageManager manager = XGameFacade.Instance.GetManager<XStorageManager> ();
		manager.Write (m_storageData, fileName, true);
	}

	public void SubReturnCount()
	{
		this.Assert (CanReturn, "Can't Return!");
		m_storageData.ReturnCount--;
	}

	public void ResetMapData()
	{
		m_storageData.Clear();
		StorageMapData ();
	}
}
