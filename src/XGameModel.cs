/*
 * Holds the state of a 4 by 4 merge board: sixteen cell values indexed as col + row * 4, two
 * preview values, three skill counts and the scores. AddPoint drops the first preview onto a cell
 * and records it as LastId. GetMergeIds, MergePoints and IsMergeOver then work outward from that
 * cell, and GeneratePrepPoint shifts the previews. GetNextPoint produces new values, either random
 * and bounded by MaxPoint or, in intro mode, read from a fixed list. High scores, the sound switch
 * and the intro flag persist in PlayerPrefs.
 */
using System.Collections.Generic;
using UnityEngine;
using XFramework;
using System;
using System.Linq;

public class XGameModel : XModel
{
	// 布局面板中的棋子
	private Color[] m_blockColors;
	/// <summary>
	/// Cell values; 0 marks an empty cell.
	/// </summary>
	private int[] m_blockPoints;
	/// <summary>
	/// Index 0 is the value AddPoint places next, and index 1 is the one after it.
	/// </summary>
	private int[] m_blockPrepPoints;
	private int m_prepIndex;
	private IList<int> m_prepList;
	bool m_isIntroOver;


	/// <summary>
	/// Fifteen scripted values that GetNextPoint hands out in order while IsPushIntroPanel is set.
	/// </summary>
	public XGameModel()
	{
		m_blockPrepPoints = new int[]{0, 0};
		List<int> prepList = new List<int> ();
		prepList.Add (1);
		prepList.Add (1);
		prepList.Add (2);
		prepList.Add (2);
		prepList.Add (2);
		prepList.Add (1);
		prepList.Add (6);
		prepList.Add (4);
		prepList.Add (4);
		prepList.Add (3);
		prepList.Add (2);
		prepList.Add (1);
		prepList.Add (3);
		prepList.Add (6);
		prepList.Add (6);
		m_prepList = prepList;
	}

	/// <summary>
	/// Set from outside; while true, draws come from the scripted list and ResetBlockPoints builds
	/// the intro board.
	/// </summary>
	public bool IsPushIntroPanel { get; set; }

	public bool IsSoundCanPlay 
	{ 
		get { return PlayerPrefs.GetInt ("key_sound", 1) == 1; }
	}
	public bool IsIntroOver
	{
		get { return PlayerPrefs.GetInt ("IntroOver", 0) == 1;}
		// Only ever writes 1, so passing false leaves the stored flag unchanged; the getter reads
		// PlayerPrefs, not m_isIntroOver.
		private set{
			m_isIntroOver = value;
			if (!IsIntroOver && m_isIntroOver) {
				PlayerPrefs.SetInt ("IntroOver", 1);
			}
		}
	}

	public int MaxHistoryScore { get; private set; } 
	public int MaxScore { get; set; }
	public int MaxPoint { get; private set;}
	public int SevenMultiple { get; private set; }
	public int ShatteredCount { get; private set; }
	public int TransformCount  { get; private set;  }
	public int ReplaceCount { get; private set; }
	public int LastId { get; private set; }

	public override void Init()
	{
		m_blockColors = new Color[10];
		m_blockColors[0] = new Color(169f / 255f, 212f / 255f, 231f / 255f);
		m_blockColors[1] = new Color(170f / 255f, 214f / 255f, 135f / 255f);
		m_blockColors[2] = new Color(112f / 255f, 163f / 255f, 220f / 255f);
		m_blockColors[3] = new Color(240f / 255f, 130f / 255f, 117f / 255f);
		m_blockColors[4] = new Color(249f / 255f, 200f / 255f, 131f / 255f);
		m_blockColors[5] = new Color(185f / 255f, 135f / 255f, 224f / 255f);
		m_blockColors[6] = new Color(255f / 255f, 192f / 255f, 1f / 255f);
		m_blockColors[7] = new Color(90f / 255f, 133f / 255f, 186f / 255f);
		m_blockColors[8] = new Color(106f / 255f, 184f / 255f, 162f / 255f);
		m_blockColors[9] = new Color(220f / 255f, 102f / 255f, 134f / 255f);
		m_blockPoints = new int[16];
		MaxHistoryScore = PlayerPrefs.GetInt ("max_histor_score", 0);
		MaxScore = PlayerPrefs.GetInt ("max_score", 0);
		// A missing key reads as 0, so the first launch marks itself and turns sound on.
		int isFirst = PlayerPrefs.GetInt ("isFirstTime_Launched");
		if (isFirst == 0) {
			PlayerPrefs.SetInt ("isFirstTime_Launched", 1);
			PlayerPrefs.SetInt ("key_sound", 1);
		}
		// MaxPoint must be set before the draws below because it bounds them; with 2, the first
		// previews are 1 or 2.
		MaxPoint = 2;
		m_blockPrepPoints [0] = GetNextPoint ();
		m_blockPrepPoints [1] = GetNextPoint ();
	}

	public void UpdateIntroOver(bool status)
	{
		IsIntroOver = status;
	}

	public void UpdateHistoryScore()
	{
		// Saves the best score only when it is beaten, so a lower game never overwrites it.
		if (MaxScore > MaxHistoryScore) {
			MaxHistoryScore = MaxScore;
			PlayerPrefs.SetInt ("max_histor_score", MaxHistoryScore);
		}
	}

	/// <summary>
	/// 取得幅点颜色
	/// </summary>
	/// <returns>The color by point.</returns>
	/// <param name="point">Point.</param>
	public Color GetColorByPoint(int point)
	{
		if (point == 0) {
			return new Color (242f / 255f, 242f / 255f, 242f / 255f);
		}
		// Colours repeat every ten values; for example, point 12 uses index 1, the same as point
		// 2.
		return m_blockColors[(point - 1) % 10];
	}

	/// <summary>
	/// 取得幅点分数
	/// </summary>
	/// <returns>The point.</returns>
	/// <param name="id">要取得的棋子分数</param>
	public int GetPoint(int id)
	{
		this.Assert (id >= 0 && id < 16, "GetPoint Error");
		return m_blockPoints [id];
	}

	/// <summary>
	/// 重置所有棋子的分数
	/// </summary>
	public void ResetBlockPoints()
	{
		MaxPoint = 2;
		MaxScore = 0;
		ShatteredCount = 0;
		TransformCount = 0;
		ReplaceCount = 0;
		SevenMultiple = 0;
		for (int i = 0; i < 16; i++) {
			m_blockPoints [i] = 0;
		}
		// In intro mode the board is fixed and the preview pair is the list's first two entries, so
		// scripted draws resume at its third entry.
		if (!IsPushIntroPanel) {
			m_blockPrepPoints [0] = GetNextPoint ();
			m_blockPrepPoints [1] = GetNextPoint ();
		} else {
			m_blockPoints[0] = 1;
			m_blockPoints[11] = 4;
			ShatteredCount = 1;
			TransformCount = 1;
			ReplaceCount = 1;
			m_prepIndex = 2;
			m_blockPrepPoints [0] = 1;
			m_blockPrepPoints [1] = 1;
		}
	}

	/// <summary>
	/// 设置幅点的分数
	/// </summary>
	/// <param name="id">幅点ID</param>
	/// <param name="value">设置的分数</param>
	private void SetPoint(int id, int value)
	{
		this.Assert (id >= 0 && id < 16, "SetPoint Error");
		m_blockPoints [id] = value;
		// MaxPoint only ever rises here. Only ResetBlockPoints and UpdateMapItem lower it.
		MaxPoint = Mathf.Max (value, MaxPoint);
	}

	/// <summary>
	/// 向幅点中添加分数
	/// </summary>
	/// <param name="id">Identifier.</param>
	public void AddPoint(int id)
	{
		this.Assert (id >= 0 && id < 16, "AddPoint Error");
		LastId = id;
		int point = GetPrepPoint (0);
		// The preview is not advanced here; GeneratePrepPoint does that.
		m_blockPoints [id] = point;
		MaxPoint = Mathf.Max (point, MaxPoint);
	}

	public void UpdatePoint(int id, int value)
	{
		this.Assert (id >= 0 && id < 16, "UpdatePoint Error");
		m_blockPoints [id] = value;
		MaxPoint = Mathf.Max (value, MaxPoint);
	}

	/// <summary>
	/// 设置7的倍数
	/// </summary>
	/// <param name="point">Point.</param>
	public void UpdateSevenMultiple(int point)
	{
		// Only positive multiples of 7 count, and the value never drops: 14 followed by 7 leaves
		// 14.
		if (point % 7 == 0 && point > 0) {
			SevenMultiple = Mathf.Max (point, SevenMultiple);
		}
	}

	/// <summary>
	/// 设置破碎按钮上数量
	/// </summary>
	/// <param name="value">Value.</param>
	public void UpdateShatteredCount(int value)
	{
		ShatteredCount = value;
	}

	public void ReduceShatteredCount()
	{
		ShatteredCount--;
	}

	public void UpdateTransformCount(int value)
	{
		TransformCount = value;
	}

	public void ReduceTransformCount()
	{
		TransformCount--;
	}

	public void UpdateReplaceCount(int value)
	{
		ReplaceCount = value;
	}

	public void ReduceReplaceCount()
	{
		ReplaceCount--;
	}

	/// <summary>
	/// 获取启示分数
	/// </summary>
	/// <returns>The prep point.</returns>
	/// <param name="index">Index.</param>
	public int GetPrepPoint(int index)
	{
		this.Assert (index >= 0 && index < 2, "GetPrepPoint Error");
		return m_blockPrepPoints [index];
	}

	/// <summary>
	/// 游戏开始时，产生启幅板上的棋子
	/// </summary>
	public void GeneratePrepPoint()
	{
		// The old second preview becomes the one placed next.
		m_blockPrepPoints [0] = m_blockPrepPoints [1];
		m_blockPrepPoints [1] = GetNextPoint ();
	}

	public void UpdatePrepBlockPoints(int value1, int value2)
	{
		m_blockPrepPoints [0] = value1;
		m_blockPrepPoints [1] = value2;
	}

	public void ResetPrepBlockPoints()
	{
		m_blockPrepPoints [0] = GetNextPoint ();
		m_blockPrepPoints [1] = GetNextPoint ();
	}

	/// <summary>
	/// 生成一个随机数
	/// </summary>
	/// <returns>The point.</returns>
	int GetNextPoint()
	{
		if (!IsPushIntroPanel) {
			// Random.Range with int bounds excludes its maximum, hence the + 1. Up to 13, any
			// value from 1 to MaxPoint can come; above that, the window slides, so MaxPoint 20
			// gives 7 to 20.
			if (MaxPoint <= 13) {
				return UnityEngine.Random.Range (1, MaxPoint + 1);
			} else {
				return UnityEngine.Random.Range (MaxPoint - 13, MaxPoint + 1);
			}
		} else {
			// Reads the current entry, then advances the index for the next draw.
			return m_prepList [m_prepIndex++];
		}
	}

	/// <summary>
	/// 返回相邻的八个与当前分数相等的方块id 集合。
	/// </summary>
	/// <returns>周边分数相同点的id集合.</returns>
	public IList<int> GetMergeIds()
	{
		List<int> ids = new List<int> ();
		int point = GetPoint (LastId);
		this.Assert (point > 0, "Point Error");
		int col = LastId % 4;
		int row = LastId / 4;
		int[,] direction = {{1,0}, {1,1}, {0,1}, {-1,1}, {-1, 0}, {-1,-1}, {0,-1}, {1,-1}};
		for (int i = 0; i < 8; i++) 
		{
			int newCol = direction [i, 0] + col;
			int newRow = direction [i, 1] + row;
			// Off-board neighbours are skipped, so corner id 0 checks only ids 1, 4 and 5.
			if (newCol >= 0 && newCol < 4 && newRow >= 0 && newRow < 4) {
				int tempId = newCol + newRow * 4;
				int tempPoint = GetPoint (tempId);
				if (tempPoint == point) {
					ids.Add (tempId);
				}
			}
		}
		return ids;
	}

	/// <summary>
	/// Returns every on-board neighbour of LastId plus LastId itself, whatever their values; a
	/// corner gives 4 ids and an inner cell gives 9.
	/// </summary>
	public IList<int> GetAreaIds()
	{
		List<int> ids = new List<int> ();
		int point = GetPoint (LastId);
		this.Assert (point > 0, "Point Error");
		int col = LastId % 4;
		int row = LastId / 4;
		int[,] direction = {{1,0}, {1,1}, {0,1}, {-1,1}, {-1, 0}, {-1,-1}, {0,-1}, {1,-1}};
		for (int i = 0; i < 8; i++) 
		{
			int newCol = direction [i, 0] + col;
			int newRow = direction [i, 1] + row;
			if (newCol >= 0 && newCol < 4 && newRow >= 0 && newRow < 4) {
				int tempId = newCol + newRow * 4;
				ids.Add (tempId);
			}
		}
		ids.Add (LastId);
		return ids;
	}

	/// <summary>
	/// 合并中间节点
	/// </summary>
	/// <returns>The points.</returns>
	public int MergePoints()
	{
		// Matched neighbours are emptied and the placed cell rises by one, which can raise
		// MaxPoint through SetPoint. For example, if LastId holds 3 with two neighbouring 3s, both
		// become 0, LastId becomes 4, and 2 is returned.
		IList<int> ids = GetMergeIds ();
		for (int i = 0; i < ids.Count;i++) {
			SetPoint(ids[i], 0);
		}
		SetPoint (LastId, GetPoint (LastId) + 1);
		return ids.Count;
	}

	public void UpdateSkillCounts()
	{
		// At 7, each skill is set to one rather than increased. At 14, 21 and so on, one randomly
		// chosen skill gains one, since Random.Range(1, 4) yields 1, 2 or 3.
		if (MaxPoint == 7) {
			ShatteredCount = 1;
			ReplaceCount = 1;
			TransformCount = 1;
		} else if (MaxPoint > 7 && MaxPoint % 7 == 0) {
			int value = UnityEngine.Random.Range (1, 4);
			if (value == 1) {
				ShatteredCount++;
			}
			if (value == 2) {
				ReplaceCount++;
			}
			if (value == 3) {
				TransformCount++;
			}
		}
	}

	/// <summary>
	/// 判断当前节点周围是否是相同数字
	/// </summary>
	/// <returns><c>true</c> if this instance is merge over; otherwise, <c>false</c>.</returns>
	public bool IsMergeOver()
	{
		bool isOver = false;
		IList<int> ids = GetMergeIds ();
		// Over when no neighbour of LastId shares its value, meaning no further merge can start
		// from that cell.
		if (ids.Count == 0) {
			isOver = true;
		}
		return isOver;
	}

	/// <summary>
	/// 是否游戏结束
	/// </summary>
	/// <returns><c>true</c> if this instance is game over; otherwise, <c>false</c>.</returns>
	public bool IsGameOver()
	{
		bool isOver = true;
		for (int i = 0; i < 16; i++) {
			// The game is over only when no cell is empty; the preview values play no part.
			if (m_blockPoints [i] == 0) {
				isOver = false;
			}
		}
		return isOver;
	}

	/// <summary>
	/// Updates the map item.
	/// </summary>
	/// <param name="mapItem">Map item.</param>
	public void UpdateMapItem(XMapItem mapItem)
	{
		// MaxPoint restarts at 2, so the UpdatePoint calls below rebuild it as the largest
		// restored cell, with a minimum of 2.
		MaxPoint = 2;
		// When the snapshot reports IsNull, only the cells are cleared; previews, counts and score
		// stay as they are.
		if (mapItem.IsNull ()) {
			for (int i = 0; i < m_blockPoints.Length; i++) {
				UpdatePoint (i, 0);
			}
		} else {
			UpdatePrepBlockPoints (mapItem.PrepPoints [0], mapItem.PrepPoints [1]);
			UpdateShatteredCount (mapItem.ShatteredCount);
			UpdateTransformCount (mapItem.TransformCount);
			UpdateReplaceCount (mapItem.ReplaceCount);
			// UpdateSevenMultiple only raises the value, so a smaller stored value leaves the
			// current one in place.
			UpdateSevenMultiple (mapItem.SevenMultiple);
			MaxScore = mapItem.Score;
			for (int i = 0; i < mapItem.CheckBoard.Length; i++) {
				UpdatePoint (i, mapItem.CheckBoard [i]);
			}
			// Checked after the cells are restored, so MaxPoint reflects the snapshot. For
			// example, SevenMultiple 21 with a restored MaxPoint of 17 becomes 10, and mapItem is
			// updated to match.
			if (SevenMultiple > MaxPoint) {
				SevenMultiple = MaxPoint - 7;
				mapItem.SevenMultiple = SevenMultiple;
			}
		}
	}
}
