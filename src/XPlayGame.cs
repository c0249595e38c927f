/*
 * Drives the main play screen of a 16-cell merge game. Start registers the controller event
 * handlers, loads the saved board, and may swap in a scripted intro board; OnEnter collects the
 * XUIPiece children of "GameCenter". A tap runs OnImageClick, and TipAnimationEnd then starts the
 * merge check. CheckFinishMoveAnimation and MergePieceEnd call each other, tweening and merging
 * pieces until the model reports no more merges, which reopens input and may start game over.
 * Skill taps set m_skill through ShakePieces, and OnClickPiece applies them to the tapped cell.
 */
using UnityEngine.UI;
using System.Collections;
using XFramework;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 环境主界面
/// </summary>
public class XPlayGame : XFramework.XView {
	
	/// <summary>
	/// Sent with the ParticleAnimation event after a shatter and after each merge round.
	/// </summary>
	public ParticleSystem m_particle;
	
    //进度条
    public Slider m_slider;

    //整体替换
    public Button m_replaceBtn;
    
    //返回方法
    public Button backBtn;
    
    //方块集合
    public GameObject m_imageGameObj;

    //分数
    public Text scoreText;
    public Text highestText;
    
    //游戏结束界面
	public GameObject m_gameOver;
    
    //音效
    AudioClip m_voice;

    //技能ID
    int m_skill;

    //Pieces
    private IList<XUIPiece> m_pieces;

    //播放光效停顿时间
    float m_factor;

    //方块集合
    IList<Image> m_images;

    //合并集合
    IList<int> m_mergeList;

    //数据model
    private XGameModel m_model;

    public XPlayGame()
    {

    }

    /// <summary>
    /// Fetches XGameModel from the facade on first use and caches it, so every later access reuses
    /// the same instance.
    /// </summary>
    private XGameModel Model
    {
        get
        {
            if (m_model == null)
            {
                m_model = XGameFacade.Instance.GetModel<XGameModel>();
            }

            return m_model;
        }
    }

    private void Start()
    {
        scoreText.text = Model.MaxScore.ToString();
        highestText.text = Model.MaxHistoryScore.ToString();
        
        //控制器
        XController controller = XGameFacade.Instance.Controller;
        controller.RegisterEvent(XDefine.Event.ClickPiece, OnClickPiece);
        controller.RegisterEvent(XDefine.Event.RePlayGame, OnRePlayGame);
        controller.RegisterEvent(XDefine.Event.ShakePieces, ShakePieces);
        controller.RegisterEvent(XDefine.Event.StopShakePieces, StopShake);
        controller.RegisterEvent(XDefine.Event.LanguageChange, LanguageChangeHandler);
        controller.RegisterEvent(XDefine.Event.OnReturnGameStatus, OnReturnGameStatus);
        // These events are named by plain strings rather than XDefine.Event constants, so sender
        // and handler must spell them the same way.
        controller.RegisterEvent("OnSevenAnimationFinish", OnAnimationFinish);
        controller.RegisterEvent("TipPieceMoveEnd", TipAnimationEnd);
        controller.RegisterEvent("IntroClick", OnIntroClick);
        controller.RegisterEvent("IntroClickPiece", OnIntroClickPiece);

        controller.RegisterEvent("AppPause", OnAppPause);

        //获取方块image
        m_images = m_imageGameObj.GetComponentsInChildren<Image>();

        //获取mapitem判断是否游戏结束
        XDataModel dataModel = XGameFacade.Instance.GetModel<XDataModel>();
        // The top saved item is checked for a full board left over from the last session.
        XMapItem mapItem = dataModel.PeekItem();
        if (mapItem != null)
        {
            int i = 0;
            // Counts the cells holding a value above zero; a count of 16 means every cell was
            // filled, and that is treated as a finished game.
            foreach (int point in mapItem.CheckBoard)
            {
                if (point > 0)
                {
                    i++;
                    continue;
                }
            }

            //游戏结束,加积分
            if (i == 16)
            {
                // Keeps the better of the stored score and the saved board's score before history
                // is updated and sent to Game Center.
                Model.MaxScore = System.Math.Max(Model.MaxScore, mapItem.Score);
                Model.UpdateHistoryScore();
				XGameFacade.Instance.GetManager<XPluginSDK>().AddGameCenterScore("Score",Model.MaxHistoryScore);
                Model.ResetBlockPoints();
                
                //重置数据
                XGameFacade.Instance.Controller.GetModel<XDataModel>().ResetMapData();
            }
        }
        // PeekItem is called again so that, after a reset, the fresh map data is loaded rather
        // than the full board.
        ConvertMapItemToMap(dataModel.PeekItem());

        //判定是否需要推出介绍界面
        Model.IsPushIntroPanel = false;
        // The intro runs only for players whose best score is below 500 and who have not completed
        // it; the flag is cleared first, so each Start decides again.
        if (Model.MaxHistoryScore < 500 && !Model.IsIntroOver)
        {
            Model.IsPushIntroPanel = true;
            Model.ResetBlockPoints();

            //重置数据
            XGame.Controller.GetModel<XDataModel>().ResetMapData();

            //推出界面
            var uiMgr = XGame.Facade.GetManager<XUIManager>();
            uiMgr.Push("IntroPanel");

            // Builds a scripted tutorial board with two filled cells (index 0 at 1, index 11 at 4)
            // and one use of each skill, replacing the board just loaded.
            XMapItem item = new XMapItem();
            item.PrepPoints[0] = 1;
            item.PrepPoints[1] = 1;
            item.ShatteredCount = 1;
            item.TransformCount = 1;
            item.ReplaceCount = 1;
            item.Score = 0;
            for (int i = 0; i < 16; i++)
            {
                item.CheckBoard[i] = 0;
            }
            item.CheckBoard[0] = 1;
            item.CheckBoard[11] = 4;
            ConvertMapItemToMap(item);
        }
    }

    private void OnDestroy()
    {
        // The controller outlives the scene, so a destroyed component takes its handlers back.
        XController controller = XGameFacade.Instance.Controller;
        controller.RemoveEvent(XDefine.Event.ClickPiece, OnClickPiece);
        controller.RemoveEvent(XDefine.Event.RePlayGame, OnRePlayGame);
        controller.RemoveEvent(XDefine.Event.ShakePieces, ShakePieces);
        controller.RemoveEvent(XDefine.Event.StopShakePieces, StopShake);
        controller.RemoveEvent(XDefine.Event.LanguageChange, LanguageChangeHandler);
        controller.RemoveEvent(XDefine.Event.OnReturnGameStatus, OnReturnGameStatus);
        controller.RemoveEvent("OnSevenAnimationFinish", OnAnimationFinish);
        controller.RemoveEvent("TipPieceMoveEnd", TipAnimationEnd);
        controller.RemoveEvent("IntroClick", OnIntroClick);
        controller.RemoveEvent("IntroClickPiece", OnIntroClickPiece);
        controller.RemoveEvent("AppPause", OnAppPause);
    }

    public override void OnEnter(XContext context)
    {
        base.OnEnter(context);

        if (Model.IsSoundCanPlay) {
            XGame.Controller.SendEvent("PlayMusic", "gameStart");
        }
        
        //获取父物体
        GameObject centerGameObj = GameObject.Find("GameCenter");
        // m_pieces is rebuilt on each enter; ConvertMapItemToMap, GetPieceByID and the shake
        // methods all iterate it.
        m_pieces = new List<XUIPiece>();
        foreach (Transform target in centerGameObj.transform)
        {
            XUIPiece piece = target.GetComponent<XUIPiece>();
            if (piece != null)
            {
                // The start position is stored before any tween moves the piece toward a merge
                // target.
                piece.m_originLocation = piece.transform.position;
                m_pieces.Add(piece);
            }
        }

        //给进度条赋值
        int quotient = this.Model.MaxPoint / 7;
        // The slider shows progress toward the next multiple of 7: MaxPoint 10 gives quotient 1
        // and (10 - 7) / 7, about 0.43.
        this.m_slider.value = (this.Model.MaxPoint - 7 * quotient) / 7.0f;

        // A zero score forces an empty bar, whatever MaxPoint holds.
        if (Model.MaxScore == 0)
        {
            this.m_slider.value = 0;
        }
    }

    /// <summary>
    /// 方块图片点击事件
    /// </summary>
    /// <param name="id"></param>
    public void OnImageClick(int id)
    {
        // While a skill is selected, board taps are ignored, and OnClickPiece handles the tap
        // instead.
        if (m_skill != 0)
        {
            return;
        }
        // The point is added to the model before ScalePieces reads the area ids, so the new value
        // is included.
        this.Model.AddPoint(id);
        if (Model.IsSoundCanPlay)
        {
            XGame.Controller.SendEvent("PlayMusic", "click");
        }
        // Resets the score multiplier for this tap; each merge round in MergePieceEnd raises it by
        // 0.1.
        m_factor = 1;
        XUIManager uiMgr = XGameFacade.Instance.GetManager<XUIManager>();
        // Raycasts stay off until CheckFinishMoveAnimation finds no more merges, so no second tap
        // can start during an animation.
        uiMgr.CloseRaycast();
        // Starts or stops the animations on the cells that GetAreaIds returns.
        this.ScalePieces();

        // The piece whose number moves is sent with the event; TipAnimationEnd later continues the
        // flow when TipPieceMoveEnd is raised.
        XUIPiece piece = this.GetPieceByID(id);
        //移动数字
        XGame.Controller.SendEvent("OnStartMoveAnimaition", piece);
    }

    /// <summary>
    /// 根据id获取pieceGameObj
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    private XUIPiece GetPieceByID(int id)
    {
        XUIPiece obj = null;
        // A linear search that returns the first piece with a matching ID.
        for (int i = 0; i < this.m_pieces.Count; i++)
        {
            if (m_pieces[i].ID == id)
            {
                obj = m_pieces[i];
                break;
            }
        }
        // When no piece matches, the Assert is reached with obj still null.
        this.Assert(obj != null, "GetTransformById Error");
        return obj;
    }

    /// <summary>
    /// 游戏暂停操作
    /// </summary>
    /// <param name="param"></param>
    private void OnAppPause(XEventParams param)
    {
        // Saves the current map data when the app pauses.
        XGameFacade.Instance.Controller.GetModel<XDataModel>().StorageMapData();
    }

    /// <summary>
    /// 重新开始
    /// </summary>
    private void OnRePlayGame(XEventParams param)
    {
        //恢复分数
        scoreText.text = "0";
        //最高分
        highestText.text = Model.MaxHistoryScore.ToString();
        //重置点数
        Model.ResetBlockPoints();
        // Each piece redraws from the model after the points are reset.
        foreach (XUIPiece piece in this.m_pieces)
        {
            piece.UpdatePiece();
        }
        //重置数据
        XGameFacade.Instance.Controller.GetModel<XDataModel>().ResetMapData();
        //重置进度条
        this.m_slider.value = 0;
		XGame.Controller.SendEvent("ResetPrepPoints");
        
        XController controller = XGameFacade.Instance.Controller;
        controller.SendEvent(XDefine.Event.CheckSkillButtons);
    }

    /// <summary>
    /// 返回上次游戏状态
    /// </summary>
    /// <param name="param"></param>
    private void OnReturnGameStatus(XEventParams param)
    {
        XDataModel dataModel = XGameFacade.Instance.GetModel<XDataModel>();
        // The return count is reduced before the last item is popped, so each undo uses up one
        // return.
        dataModel.SubReturnCount();
        dataModel.PopLastItem();
        // The item now on top is applied to the model and the pieces.
        this.ConvertMapItemToMap(dataModel.PeekItem());
        int quotient = this.Model.MaxPoint / 7;
        this.m_slider.value = (this.Model.MaxPoint - 7 * quotient) / 7.0f;
        // A snapshot is taken after the restored state is applied.
        XGameFacade.Instance.Controller.GetModel<XDataModel>().Snapshot();
    }

    /// <summary>
    /// 转化mapItem数据
    /// </summary>
    /// <param name="mapItem"></param>
    private void ConvertMapItemToMap(XMapItem mapItem)
    {
        // The model must be updated first, because the score texts and every UpdatePiece call read
        // from it.
        this.Model.UpdateMapItem(mapItem);
		XGame.Controller.SendEvent("ResetPrepPoints");
        //分数
        scoreText.text = Model.MaxScore.ToString();
        //最高分
        highestText.text = Model.MaxHistoryScore.ToString();
        
        foreach (XUIPiece piece in this.m_pieces)
        {
            piece.UpdatePiece();
        }
    }

    /// <summary>
    /// 处理方块点击事件
    /// </summary>
    /// <param name="param"></param>
    private void OnClickPiece(XEventParams param)
    {
        XController controller = XGameFacade.Instance.Controller;

        // The tapped cell id is the first event argument.
        int id = param.GetArgv<int>(0);
        XUIPiece piece = this.GetPieceByID(id);
        
        //非技能点击
        if (m_skill == 0)
        {
            // Without a skill, the handler stops here when the tapped cell is not empty.
            if (Model.GetPoint(id) != 0)
            {
                return;
            }
        }

        //技能点击
        if (m_skill != 0)
        {
            //方块为0的情况下的非play操作
            if (Model.GetPoint(id) == 0) {
                // Skills act only on cells that hold a value.
                return;
            }

            // m_skill 1 clears the cell (shatter) and 2 starts a transform; any other value,
            // including 3, does nothing here.
            switch (m_skill) {
                //粉碎操作
            case 1:
                Model.UpdatePoint(id, 0);
                piece.UpdatePiece();
                Model.ReduceShatteredCount();
                controller.SendEvent(XDefine.Event.ResetSkillButtons);
                controller.SendEvent(XDefine.Event.ParticleAnimation, piece, m_particle);
                if (Model.IsSoundCanPlay) {
                    XGame.Controller.SendEvent("PlayMusic", "broken");
                }
                // StopShakePieces also sets m_skill back to 0, so the skill applies to one tap
                // only.
                this.StopShakePieces();
                
                // In the intro, a FinishMoveAnimation event with argument 0 is sent instead of
                // taking a snapshot.
                if (!Model.IsPushIntroPanel) {
                    XGameFacade.Instance.Controller.GetModel<XDataModel>().Snapshot();
                } else {
                    XGame.Controller.SendEvent("FinishMoveAnimation", 0);
                }
                break;
                //变换操作
            case 2:
                Model.ReduceTransformCount();
                // The id and piece are handed to whatever handles TransformBegin; the model value
                // is not changed here.
                controller.SendEvent("TransformBegin", id, piece);
                controller.SendEvent(XDefine.Event.ResetSkillButtons);
                this.StopShakePieces();
                if (Model.IsSoundCanPlay) {
                    XGame.Controller.SendEvent("PlayMusic", "click");
                }
                
                if (!Model.IsPushIntroPanel) {
                    XGameFacade.Instance.Controller.GetModel<XDataModel>().Snapshot();
                } else {
                    XGame.Controller.SendEvent("FinishMoveAnimation", 0);
                }
                break;
            default:
                break;
            }
        }
    }

    private void ScalePieces()
    {
        // m_mergeList first holds area ids here and later holds merge ids in
        // CheckFinishMoveAnimation.
        m_mergeList = this.Model.GetAreaIds();
        for (int i = 0; i < m_mergeList.Count; i++)
        {

            // m_images is indexed by piece id, so the child order of m_imageGameObj must match the
            // ids.
            Image image = m_images[m_mergeList[i]];
            Animation anim = image.GetComponent<Animation>();
            // Toggles the animation: it plays if idle and stops if already playing.
            if (!anim.isPlaying)
            {
                anim.Play();
            }
            else
            {
                anim.Stop();
            }
        }
    }

    private void TipAnimationEnd(XEventParams args) {
        foreach (XUIPiece target in this.m_pieces)
        {
            target.UpdatePiece();
        }
        // Stops any cell animation still playing and restores the scale, since a stopped Animation
        // leaves the transform in its last pose.
        foreach (Image image in m_images) {
            Animation anim = image.GetComponent<Animation>();
            if (anim.isPlaying) {
                anim.Stop();
                image.transform.localScale = Vector3.one;
            }
        }
        this.CheckFinishMoveAnimation();
    }

    private void CheckFinishMoveAnimation()
    {
        // The merge loop ends when the model reports no more merges; only then is input reopened.
        if (this.Model.IsMergeOver())
        {
            XUIManager uiMgr = XGameFacade.Instance.GetManager<XUIManager>();
            uiMgr.OpenRaycast();

            if (!Model.IsPushIntroPanel)
			{
				XGameFacade.Instance.Controller.GetModel<XDataModel>().Snapshot();
			}
			else
			{
				XGame.Controller.SendEvent("FinishMoveAnimation");
			}

            // The game-over check runs only once the board has settled.
            if (this.Model.IsGameOver())
            {
                //游戏结束动画
                StartCoroutine(CrontabGameOver());
            }
        }
        else
        {

            if (Model.IsSoundCanPlay)
            {
                XGame.Controller.SendEvent("PlayMusic", "merge");
            }

            // Each merging piece slides to the piece at Model.LastId over 0.5 seconds.
            m_mergeList = this.Model.GetMergeIds();
            for (int i = 0; i < m_mergeList.Count; i++)
            {
                XUIPiece piece = GetPieceByID(m_mergeList[i]);
                XUIPiece lastPiece = GetPieceByID(Model.LastId);
                // Only the last tween gets an oncomplete callback, so iTween calls MergePieceEnd
                // once per round by name on this GameObject.
                if (i != (m_mergeList.Count - 1))
				{
					iTween.MoveTo(piece.gameObject, lastPiece.transform.position, 0.5f);
				}
				else
				{
					iTween.MoveTo(piece.gameObject, iTween.Hash("position", lastPiece.transform.position, "time", 0.5f,
						 "oncomplete", "MergePieceEnd", "oncompletetarget", this.gameObject));				
				}
            }
        }
    }

    /// <summary>
    /// 合并方块
    /// </summary>
    private void MergePieceEnd()
    {
        // MergePoints changes the model, and the loop then adds up every cell's value and redraws
        // it; the loop assumes ids run from 0 to Count - 1.
        Model.MergePoints();
        int sum = 0;
        for (int i = 0; i < m_pieces.Count; i++)
        {
            XUIPiece piece = GetPieceByID(i);
            var point = Model.GetPoint(piece.ID);
            sum += point;
            piece.UpdatePiece();
        }
        // The score gain is the board sum times the multiplier, truncated to int: a sum of 20 adds
        // 20 in the first round and 22 in the second (factor about 1.1).
        Model.MaxScore += (int)(sum * m_factor);
        scoreText.text = Model.MaxScore.ToString();
        m_factor += 0.1f;
        
        XController controller = XGameFacade.Instance.Controller;
		//是否解锁技能的判定
		if (Model.MaxPoint % 7 == 0 && Model.MaxPoint > 0 && Model.MaxPoint > Model.SevenMultiple)
		{
            if (Model.IsSoundCanPlay) {
                XGame.Controller.SendEvent("PlayMusic", "cheer");
            }

			// Records the reached multiple of 7, so the same MaxPoint cannot unlock skills twice.
			Model.UpdateSevenMultiple(Model.MaxPoint);
            //记录上次数量
            int lastShatteredCount = Model.ShatteredCount;
            int lastTransformCount = Model.TransformCount;
            int lastReplaceCount = Model.ReplaceCount;
            //赋值新数量
			Model.UpdateSkillCounts();

            // Holds the skill ids that grew: 1 shatter, 2 transform, 3 replace.
            List<int> skillList = new List<int>();
		    if (Model.ShatteredCount > lastShatteredCount) {
		        skillList.Add(1);
		    }
            if (Model.TransformCount > lastTransformCount) {
                skillList.Add(2);
            }
            if (Model.ReplaceCount > lastReplaceCount){
                skillList.Add(3);
            }
            //为进度条最大值
            m_slider.value = 1;
			// A full bar is shown while the unlock animation plays; OnSevenAnimationFinish later
			// drains it.
			controller.SendEvent("AnimationMove", skillList);
		}
		else
		{
			// Both branches give (MaxPoint mod 7) / 7, so MaxPoint 15 shows 1/7 and MaxPoint 5
			// shows 5/7.
			int quotient = Model.MaxPoint / 7;
			if (quotient > 0)
			{
				m_slider.value = (Model.MaxPoint - 7.0f * quotient) / 7.0f;
			}
			else
			{
				m_slider.value = Model.MaxPoint / 7.0f;
			}
		}

        //执行光效
        XUIPiece lastObj = GetPieceByID(Model.LastId);
        // The effect plays on the piece that the merge collapsed into.
        controller.SendEvent(XDefine.Event.ParticleAnimation, lastObj, m_particle);

		// Calls back into the check, which either starts another round or finishes the tap.
		this.CheckFinishMoveAnimation();
    }

    /// <summary>
    /// 技能解锁动画停顿
    /// </summary>
    private void OnAnimationFinish(XEventParams args)
    {
        StartCoroutine(CrontabSliderReset());
    }

    /// <summary>
    /// 动画效果处理
    /// </summary>
    /// <returns></returns>
    private IEnumerator CrontabSliderReset()
    {
        // The short pause uses scaled time; the drain below uses real time, so it is unaffected by
        // Time.timeScale.
        yield return new WaitForSeconds(0.1f);

        float timeDelta = 0.5f;
        float time = Time.realtimeSinceStartup;
        // Drains the bar linearly from 1 to 0 over 0.5 seconds; 0.25 seconds in, the value is 0.5.
        while (time + timeDelta >= Time.realtimeSinceStartup)
        {
            float value = ((time + timeDelta) - Time.realtimeSinceStartup) / timeDelta;
            m_slider.value = value;
            yield return null;
        }
        // Set to exactly 0, since the last frame inside the loop can leave a small positive value.
        m_slider.value = 0;
    }

    /// <summary>
    /// 震动
    /// </summary>
    public void ShakePieces(XEventParams param)
    {
        // The skill id comes from the event argument and stays set until StopShakePieces clears
        // it.
        m_skill = param.GetArgv<int>(0);
        foreach (XUIPiece piece in this.m_pieces)
        {
            // Only non-empty cells shake, which matches the cells OnClickPiece accepts in skill
            // mode.
            if (Model.GetPoint(piece.ID) > 0)
            {
                Animation anim = piece.GetComponent<Animation>();
                if (!anim.isPlaying)
                {
                    anim.Play();
                }
            }
        }
    }

    private void StopShake(XEventParams param)
    {
        StopShakePieces();
    }

    private void StopShakePieces()
    {
        // Clears the selected skill, so normal taps in OnImageClick work again.
        m_skill = 0;
        foreach (XUIPiece piece in this.m_pieces)
        {
            Animation anim = piece.GetComponent<Animation>();
            anim.Stop();
            // Rotation is reset because stopping the shake leaves each piece tilted in its last
            // pose.
            piece.transform.rotation = Quaternion.identity;
        }
    }

    /// <summary>
    /// 语言更改
    /// </summary>
    /// <param name="param"></param>
    private void LanguageChangeHandler(XEventParams param)
    {
        XLog.Debug("语言改变");
    }
    
    private void OnGameOver()
    {
        // Hides the game-over overlay that CrontabGameOver showed, then reopens input and replaces
        // the current panel with FinishGamePanel.
        m_gameOver.SetActive(false);
        
        XUIManager uiMgr = XGameFacade.Instance.GetManager<XUIManager>();
        uiMgr.OpenRaycast();

        uiMgr.PopAndPush("FinishGamePanel");
    }
    [ContextMenu("GameOver")]
    private IEnumerator CrontabGameOver()
	{
        XUIManager uiMgr = XGameFacade.Instance.GetManager<XUIManager>();
        // Input stays closed for the two-second overlay until OnGameOver reopens it.
        uiMgr.CloseRaycast();

        this.m_gameOver.SetActive(true);
        if (this.Model.IsSoundCanPlay) {
            XGame.Controller.SendEvent("PlayMusic", "gameOver");
        }
        
        // Waits one frame after showing the overlay before the analytics event is logged.
        yield return null;

        {
            var eventParam = new Dictionary<string, object>();
            eventParam.Add("Score", this.Model.MaxScore);
            eventParam.Add("MaxPoint", this.Model.MaxPoint);
            // The best score sent is the higher of this game's score and the stored history.
            eventParam.Add("MaxScore", Mathf.Max(Model.MaxScore, Model.MaxHistoryScore));
            XGame.PluginsSDK.LogEvent("CompleteLevel", eventParam);
        }

        // The overlay stays up for two seconds before OnGameOver runs.
        yield return new WaitForSeconds(2);

		this.OnGameOver();
	}
    
	/// <summary>
	/// 介绍界面点击方块图片
	/// </summary>
	private void OnIntroClick(XEventParams args)
	{
        int id = args.GetArgv<int>(0);
		// Intro image taps take the same path as normal taps, including the merge and snapshot
		// rules.
		OnImageClick(id);
	}

    /// <summary>
    /// Intro界面点击特殊方法beian
    /// </summary>
    /// <param name="args"></param>
	private void OnIntroClickPiece(XEventParams args)
	{
		// The intro piece event carries the same parameters, so it reuses OnClickPiece directly.
		this.OnClickPiece(args);
	}
}
