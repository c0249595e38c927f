/*
 * Holds the event names shared by the code that sends controller events and the code that listens
 * for them. XUIPiece sends ClickPiece with the piece ID, and XOverMainMenu sends RePlayGame after
 * a restart. Senders refer to these fields instead of repeating the strings.
 */
using UnityEngine;

public static class XDefine
{
    public class Event
    {
		public static string ClickPiece = "OnClickPiece";
		public static string RePlayGame = "OnRePlayGame";
        public static string LanguageChange = "LanguageChange"; // 语言改变
		public static string ShakePieces = "Piece Shake"; // 震动棋子
		public static string StopShakePieces = "Stop Piece Shake"; // 停止震动
		public static string CheckSkillButtons = "Is Skill button can use"; // 检查是否技能按钮还可用
		public static string OnReturnGameStatus = "OnReturnGameStatus"; // 返回游戏状态
		public static string ResetSkillButtons = "Reset Skill buttons"; // 回退时重置技能重用性

		public static string ParticleAnimation = "Particle System Animation";
		public static string TransformAnimation = "Transform Animation";
		public static string TransformAnimationFinish = "Finish Transform Animation";
		public static string ReplaceAnimation = "Replace Animaiton";
		public static string ReplaceAnimationFinish = "Replace Animation Finish";
    }

	public class Command
	{
		
	}

    public class UIPath
    {
        
    }
}
