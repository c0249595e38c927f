using UnityEngine;
using XFramework;

/// <summary>
/// 编辑器下GameCenter实现
/// </summary>
public class XEditorGameCenter : IGameCenter
{
	#region Public Methods
	/// <summary>
	/// 初始化GameCenter
	/// </summary>
	public void Init()
	{
		// Each method here only writes a debug log. No score or achievement is sent anywhere.
		XLog.Debug("init game center");
	}
	
	/// <summary>
	/// 打开GameCenter
	/// </summary>
	public void Open()
	{
		XLog.Debug("Open GameCenter");
	}
	
	/// <summary>
	/// 添加分数到GameCenter
	/// </summary>
	public void AddScore(string id, int value)
	{
		XLog.Debug("AddScore to GameCenter : {0}, {1}", id, value);
	}
	
	/// <summary>
	/// 添加成就到GameCenter
	/// </summary>
	public void AddAchievement(string id, double percentage)
	{
		XLog.Debug("AddAchievement to GameCenter : {0}, {1}", id, percentage);
	}
	#endregion Public Methods
}
