/*
 * Each grid tile is a component that turns a tap into a whole-group selection and plays its own
 * removal and falling animations. A press marks the tile selected, which hands it to the manager's
 * flood fill. The release reports success when the group holds more than two tiles and failure
 * otherwise. Removal shrinks the tile through a tween whose completion callback pools it, shifts
 * the column above it down and, once no pending tiles remain, ends the clear. Falling is deferred:
 * DropDown changes the row and raises a flag that the next Update turns into a move.
 */
using UnityEngine;
using System;

namespace AssemblyCSharp
{
	/**
	* 水果类
	*/
	public class Fruit : MonoBehaviour
	{

		/// <summary>
		/// Static, so one switch covers every tile: while true, presses select nothing and releases
		/// skip the success or failure report.
		/// </summary>
		public static bool UNTOUCHABLE = false;
		
		private bool m_isSelected;
		private bool m_isGray;
		
		private Coord m_coord;
		private SpriteRenderer m_sprite;
		
		private FruitType m_type;
		private Plus m_plus;
		
		/// <summary>
		/// Raised by DropDown, cleared by UpdateMove once its tween starts and by Spawn, which
		/// snaps the tile in place instead.
		/// </summary>
		private bool m_MoveFlag;

		public int m_EffectType = 0;


		private GameObject temp;


		private void Start()
		{
			m_sprite = transform.GetComponent<SpriteRenderer>();
		}

		public void ReInit(){
			this.IsSelected = false;
		}

		public SpriteRenderer getSR(){
			return m_sprite;
		}
		
		private void Update(){
			UpdateMove();

			if (temp != null) {
				if (temp.transform.localPosition.y >= 4.8f) {
					if (temp.transform.localPosition.x <= -2.7f) {
						temp.SetActive (false);
					}
				}
			}
		}

		
		private void UpdateMove()
		{
			if (m_MoveFlag) {
				// If several DropDown calls land before the next frame, only one one-second tween
				// runs, aimed at the latest cell.
				iTween.MoveTo(gameObject, GridPositions.GetGridPosition(Coord.Row,Coord.Column), 1);

				m_MoveFlag = false;
			}
		}
		
		/**
		* 水果是否下降
		*/
		public bool CheckingDown(){
			
			if (FruitMgr.Instance.RowCanPlusOne(m_coord.Row) 
			    && !FruitMgr.Instance.HasFruits(m_coord.Row + 1, m_coord.Column)) {
				return true;
			}
			
			return false;
		}
		
		private void OnMouseDown(){

			if (Game.Instance.GameNowState != GameState.Gameing) 
				return;
			
			if(!UNTOUCHABLE){
				// Setting the property starts selection: its setter runs OnSelected, which floods
				// the whole same-type group into the manager before the checks below.
				IsSelected = true;
			}

				// After the flood fill this tile is normally FirstFruit, so the check comes down
				// to group size: a group of two gives LinkCount 2, the error sound and a grey
				// selection.
				if (FruitMgr.Instance.FirstFruit != null && !UNTOUCHABLE) {
					if (Type == FruitMgr.Instance.FirstFruit.Type && FruitMgr.Instance.LinkCount < 3) {
						SoundMgr.Instance.PlaySound (GameDefine.SOUND_ERROR);
						Game.Instance.SetGray (true);
					}
				}
		}
		
		private void OnMouseEnter(){
			if (Game.Instance.GameNowState != GameState.Gameing) 
				return;

		}
		
		private void OnMouseUp(){
			if (Game.Instance.GameNowState != GameState.Gameing) 
				return;
			if (FruitMgr.Instance.FirstFruit != null && !UNTOUCHABLE) {
				// More than two linked tiles counts as a clear; a group of two reports failure.
				if (Type == FruitMgr.Instance.FirstFruit.Type && FruitMgr.Instance.LinkCount > 2) {
					Game.Instance.ActionSuccessed ();
				} else {
					Game.Instance.ActionFailed ();
				}
			} 

			DataManager.Instance.Interval = Time.time;
		}
		

		private void InitMoveData()
		{
			m_MoveFlag = true;
		}  
		
		/**
		 * 水果出生动画
		 */
		public void Spawn(){
			m_MoveFlag = false;
			iTween.Stop(gameObject);
			
			iTween.ScaleTo (gameObject, new Vector3(0.9f,0.9f,1),0.3f);

			Vector3 position = GridPositions.GetGridPosition(m_coord.Row, m_coord.Column);
			this.transform.position = position;
			
		}

		public void Bounce(){
			iTween.ScaleFrom(gameObject,new Vector3(1.2f,1.2f,1),0.5f);
		}
		
		/*
		 * 消除动画
		 */
		public void Eliminate(bool isReset){
			// PlayDisappearEffect runs before m_EffectType is reset below, because it reads that
			// field, including a cross value set by the bomb clears.
			if (!isReset) {
				PlayDisappearEffect ();
			}
			m_EffectType = FruitMgr.EFFECT_TYPE__SMALL;

			// When the 0.3 s shrink ends, iTween calls OnFadeOutFinished on this object, passing
			// isReset.
			iTween.ScaleTo(gameObject,iTween.Hash("scale", Vector3.zero, "time", 0.3f,
			                                      "easetype", iTween.EaseType.easeInCirc, 
			                                      "onComplete", "OnFadeOutFinished",
			                                      "oncompleteparams" ,isReset));
			                                   
			if (m_plus != null) {
				if(!isReset){
					m_plus.EffectActivating ();
				}else{
					m_plus.Init_PlusNone();
				}
			} 
		}
		
		
		public void ResetFruits(){
			// Same callback path as a reset removal, but over 0.5 s and with no power-up handling.
			iTween.ScaleTo(gameObject,iTween.Hash("scale", Vector3.zero, "time", 0.5f,
			                                      "easetype", iTween.EaseType.easeInCirc, 
			                                      "onComplete", "OnFadeOutFinished",
			                                      "oncompleteparams" ,true));
		}


		private void PlayDisappearEffect(){
			GameObject effect = null;

			bool m_plusEffect = false;
			if (m_plus != null) {
				switch (m_plus.m_plusType) {
				case PlusType.SmallBomb:
					effect = Instantiate(EffectMgr.Instance.GetEffect(GameDefine.EFFECT_BAOZHA01))as GameObject;
					m_plusEffect = true;
					break;
				case PlusType.BigBomb:
					effect = Instantiate (EffectMgr.Instance.GetEffect(GameDefine.EFFECT_BAOZHA03))as GameObject;
					m_plusEffect = true;
					break;
				case PlusType.BigBombCross:
					effect = Instantiate (EffectMgr.Instance.GetEffect (GameDefine.EFFECT_BAOZHA02)) as GameObject;
					m_plusEffect = true;
					break;
				default:
					break;
				}

			}

			if (!m_plusEffect) {

				// A plain removal in a link of five or more upgrades small to big: LinkCount 6
				// with m_EffectType 0 picks EFFECT_BOMB1, while a cross value is kept.
				if (FruitMgr.Instance.LinkCount >= 5 && m_EffectType == FruitMgr.EFFECT_TYPE__SMALL) {
					m_EffectType = FruitMgr.EFFECT_TYPE__BIG;
				}
				
				switch (m_EffectType)
				{
				case FruitMgr.EFFECT_TYPE__SMALL:
					effect = Instantiate (EffectMgr.Instance.GetEffect(GameDefine.EFFECT_BOMB))as GameObject;
					break;
				case FruitMgr.EFFECT_TYPE__CROSS:
					effect = Instantiate (EffectMgr.Instance.GetEffect(GameDefine.EFFECT_BAOZHA02))as GameObject;
					break;
				case FruitMgr.EFFECT_TYPE__BIG:
					effect = Instantiate (EffectMgr.Instance.GetEffect(GameDefine.EFFECT_BOMB1))as GameObject;
					break;
				default:
					effect = Instantiate(EffectMgr.Instance.GetEffect(GameDefine.EFFECT_BOMB))as GameObject;
					break;
				}

			}

			m_EffectType = FruitMgr.EFFECT_TYPE__SMALL;

			if (effect != null) {
			effect.transform.position = transform.position;
			effect.SetActive(true);
			}
		}

		private void OnFadeOutFinished(bool isReset)
		{
			// The tile is pooled before DropFruits runs, so the spawn there can hand this same
			// object out again.
			Destroy();
			int count = FruitMgr.Instance.OutDestroyList (this);

			if (!isReset) {
				// Uses the cell being vacated, so the tiles above it shift down one row.
				FruitMgr.Instance.DropFruits (this.Coord);
			}

			// The last fruit of every pending batch ends the clear. DestroyListItem's shared set
			// is emptied so those fruits can be listed again.
			if (count <= 0) {
				DestroyListItem.FruitsClear ();
				Game.Instance.EliminateComplete ();
			}
		}

		/// <summary>
		/// 执行下降操作
		/// </summary>
		public void DropDown()
		{
			// Rows grow downward; the grid slot itself is rewritten by DropFruits after this
			// returns.
			m_coord = new Coord(Coord.Row + 1, Coord.Column);
			InitMoveData ();
		}
		
		/***** Private functions *****/
		
		/// <summary>
		/// 更新水果
		/// </summary>
		private void UpdateFruitSprite()
		{
			m_sprite.sprite = (m_isSelected) ? 
				SpriteMgr.Instance.GetSprites(Type).Selected : SpriteMgr.Instance.GetSprites(Type).Unselected;
		}
		
		private void SetGray()
		{
			if(m_isGray){
				m_sprite.sprite =SpriteMgr.Instance.GetSprites(Type).Gray;
			}else{
				m_sprite.sprite = SpriteMgr.Instance.GetSprites(Type).Unselected;
			}
		}
		
		private bool IsSelectable()
		{
			return Type == FruitMgr.Instance.FirstFruit.Type && FruitMgr.Instance.IsNeighbour(this, FruitMgr.Instance.LastFruit);
		}
		
		private bool IsMishandling()
		{
			return Time.time -  FruitMgr.Instance.LastSelectTiming < 0.2f;
		}
		
		
		private void OnSelected()
		{
			
			// One more than the selection size before this tile joins: the first tile of an empty
			// selection plays Sound_Select_1, and a tenth or later plays SOUND_SELECT_10.
			int index = FruitMgr.Instance.LinkCount + 1;
			//播放音效
			if(index < 10){
				SoundMgr.Instance.PlaySound("Sound_Select_"+index);
			}else{
				SoundMgr.Instance.PlaySound(GameDefine.SOUND_SELECT_10);
			}

			FruitMgr.Instance.AddSelectedFruit(this);
		}

		public void AddPlus(){
			// Order matters: a Carom of 10, 20 or 40 only gets the random roll and never spends a
			// stored bomb; 15 with toolsBomb above zero spends a bomb, 16 with a cross bomb in
			// stock spends that.
			if (DataManager.Instance.Carom % 10 == 0) {
				// Integer Random.Range excludes the top, giving 1 to 99, so 30 of 99 values win.
				int roll = UnityEngine.Random.Range(1,100);
				if(roll<31){
				GetMyPlus().Init_PlusBigBomb();
				}
			} else if (DataManager.Instance.Carom % 5 == 0 && DataManager.Instance.toolsBomb > 0) {
				GetMyPlus().Init_PlusBigBomb();
				DataManager.Instance.toolsBomb--;
			}else if(DataManager.Instance.Carom % 8 == 0 && DataManager.Instance.toolsCrossBomb > 0){
				GetMyPlus().Init_PlusBigBombCross();
				DataManager.Instance.toolsCrossBomb--;
			}
		}

		private Plus GetMyPlus(){
			if (m_plus == null) {
				GameObject plusGO = new GameObject ();
				SpriteRenderer sr = plusGO.AddComponent<SpriteRenderer> ();
				sr.sprite = CreateSprite("Plus1");
				plusGO.transform.parent = transform;

				plusGO.transform.localScale = new Vector3 (1, 1, 1);
				plusGO.transform.localPosition = new Vector3 (0, 0, -1);

				plusGO.name = "Plus1";

				this.m_plus = plusGO.AddComponent<Plus> ();
				m_plus.m_sprite = sr;
				m_plus.Parents = this;
				plusGO.SetActive (true);
			}
			
			return m_plus;
		}

		public static Sprite CreateSprite(string res)
		{
			
			Texture2D texture = Resources.Load (res) as Texture2D;
			
			if (texture == null) {
				return null;
			}
			// Null when the resource is missing; otherwise a 96 by 96 pixel area from the
			// lower-left corner with a centred pivot.
			return Sprite.Create (texture, new Rect (0, 0, 96, 96), new Vector2 (0.5f, 0.5f));
		}
		
		private void Destroy()
		{
			FruitMgr.Instance.ExpiredFruits(this,false);
		}
		
		public bool IsSelected //选择
		{
			get
			{
				return m_isSelected;
			}
			set
			{
				// Only a change acts, so a second true does not re-run the flood fill.
				if(m_isSelected != value)
				{
					m_isSelected = value;
					if(m_isSelected){
						OnSelected();
					}
					
					UpdateFruitSprite();
				}
			}
		}
		
		public bool IsGray
		{
			get
			{
				return m_isGray;
			}
			set{
				m_isGray = value;
				
				SetGray();
			}
		}

		public FruitType Type
		{
			get{
				return m_type;
			}
			
			set{
				
				m_type = value;
				
			}
		}
		public Coord Coord
		{
			get
			{
				return m_coord;
			}
			
			set
			{
				if(m_coord == value)
					return;
				m_coord = value;
			}
		}

	}
}
