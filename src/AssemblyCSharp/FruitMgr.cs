/*
 * Keeps the grid of tiles, a reuse pool and the player's selection, and runs every kind of clear.
 * A selection grows by a recursive flood fill over six neighbours of the same type, while bomb
 * clears gather their targets into reusable batches. As each tile's shrink tween ends it reports
 * through OutDestroyList, and a zero count there tells that tile the clear is complete. DropFruits
 * then shifts a column down and refills row 0 from the pool or with a new object. IsPlayable looks
 * for any three-tile chain, and when none is found CheckPlayable shrinks and resets the whole
 * board.
 */
using UnityEngine;
using System.Collections.Generic;

namespace AssemblyCSharp
{
	/// <summary>
	/// Owns the grid array, the fruit pool and the current selection. m_DestroyFruits holds the
	/// fruits of a linked clear; DestroyListItem batches hold the fruits of bomb clears.
	/// </summary>
	public class FruitMgr : MonoBehaviour
	{
		public const int EFFECT_TYPE__SMALL = 0;//普通
		public const int EFFECT_TYPE__CROSS = 1;//十字遮罩
		public const int EFFECT_TYPE__BIG = 2;//锤子

		private static FruitMgr instance;
		private List<Fruit> m_CanTouchArr;

		/// <summary>
		/// Indexed [row, column]; new tiles appear in row 0 and DropFruits moves tiles toward
		/// higher rows.
		/// </summary>
		private Fruit[,] m_fruitsArr;
		private List<Fruit> m_selectedFruits;
		/// <summary>
		/// Every tile ever created, pooled ones included; the bomb and reset loops walk this list
		/// rather than the grid.
		/// </summary>
		private List<Fruit> m_AllFruits;
		/// <summary>
		/// Deactivated tiles, handed out first-in first-out by GetAFruitFromList.
		/// </summary>
		private List<Fruit> m_ExpiredFruits;
		/// <summary>
		/// Tiles of the linked clear, or of a full reset, still shrinking; bomb loops skip anything
		/// listed here so they do not take a tile the linked clear already holds.
		/// </summary>
		public List<Fruit> m_DestroyFruits;
		private List<DestroyListItem> m_DestroyList;
		
		public Fruit CanTouchFruit { get; set; }
		public static FruitMgr Instance
		{ 
			get{
				return instance;
			}
		}
		private void Start(){
			CanTouchFruit = null;
			instance = this;
			m_fruitsArr = new Fruit[GridPositions.MAX_COORD.Row,GridPositions.MAX_COORD.Column];
			m_selectedFruits = new List<Fruit>();
			m_ExpiredFruits = new List<Fruit>();
			m_DestroyFruits = new List<Fruit>();
			m_CanTouchArr = new List<Fruit> ();
			m_DestroyList = new List<DestroyListItem>();
			m_AllFruits = new List<Fruit> ();
		}

		/**
		 * 创建新的水果
		 */ 
		public void SpawnRandomFruit(Coord coord){

			//没有回收的水果，创建新的水果
			Fruit fruit = GetAFruitFromList();
			// Integer Random.Range excludes the top: types 0 to 4, or only 0 to 2 while
			// toolsThreeType is above zero.
			FruitType type = (FruitType)Random.Range (0, 5);
					if(DataManager.Instance.toolsThreeType>0){
						type = (FruitType)Random.Range (0, 3);
					}
			
			GameObject sprite;
			SpriteRenderer sr;

			if(null == fruit){
				sprite = new GameObject();
				sr = sprite.AddComponent<SpriteRenderer>();
				
				// The collider is what lets the tile receive OnMouseDown and OnMouseUp.
				CircleCollider2D cirCollider2D = sprite.AddComponent<CircleCollider2D>();
				cirCollider2D.radius = 0.5f;
				cirCollider2D.center = new Vector2(0f, 0.03f);
				
				fruit = sprite.AddComponent<Fruit>();
				m_AllFruits.Add(fruit);
			}else{
				sprite = fruit.gameObject;
				sr = fruit.getSR();
			}

			sr.sprite = SpriteMgr.Instance.GetSprites(type).Unselected;
			sprite.transform.parent = transform;
			sprite.SetActive(true);
			sprite.transform.localPosition = GridPositions.GetGridPosition(coord.Row, coord.Column);
			// Zero scale lets Spawn grow the tile from nothing.
			sprite.transform.localScale = Vector3.zero;
			sprite.name = type.ToString();

			fruit.Type = type;
			fruit.Coord = coord;

			// Written straight into the cell, without the empty check RegisterFruits makes.
			m_fruitsArr[coord.Row, coord.Column] = fruit;
			fruit.ReInit();
			fruit.Spawn();
		}
		
		
		public Fruit GetAFruitFromList()
		{
			if(m_ExpiredFruits.Count <= 0)
				return null;
			Fruit fruit = m_ExpiredFruits[0];
			m_ExpiredFruits.RemoveAt(0);
			return fruit;
		}

		public void PlusBomb(Fruit fruit){
			SoundMgr.Instance.PlaySound (GameDefine.SOUND_EXPLODE);

			int row = fruit.Coord.Row;
			int column = fruit.Coord.Column;
			
			DestroyListItem list = GetDestroyList ();
			// Four diagonal walks on the staggered grid, each starting at the bomb's own cell;
			// column moves one per step, row only on some columns. Up-left from (5,3) visits
			// (5,3), (4,2), (4,1), (3,0), then column -1 ends it.
			while (row >= 0 && column >= 0) {
				if(!m_DestroyFruits.Contains (m_fruitsArr[row, column])){
					list.AddFruits (m_fruitsArr[row, column]);
				}
				
				column--;
				if (column%2 == 0) {
					row--;
				}
			}
			row = fruit.Coord.Row;
			column = fruit.Coord.Column;
			while (row >= 0 && column < GridPositions.MAX_COORD.Column) {
				if(!m_DestroyFruits.Contains (m_fruitsArr[row, column])){
					list.AddFruits (m_fruitsArr[row, column]);
				}
				column++;
				if (column%2 == 0) {
					row--;
				}
			}
			row = fruit.Coord.Row;
			column = fruit.Coord.Column;
			while (row < GridPositions.MAX_COORD.Row && column < GridPositions.MAX_COORD.Column) {
				if(!m_DestroyFruits.Contains (m_fruitsArr[row, column])){
					list.AddFruits (m_fruitsArr[row, column]);
				}
				// Downward walks change row on odd columns instead: down-right from (5,3) visits
				// (5,3), (5,4), (6,5), (6,6).
				column++;
				if (column%2 != 0) {
					row++;
				}
			}
			row = fruit.Coord.Row;
			column = fruit.Coord.Column;
			while (row < GridPositions.MAX_COORD.Row && column >= 0) {
				if(!m_DestroyFruits.Contains (m_fruitsArr[row, column])){
					list.AddFruits (m_fruitsArr[row, column]);
				}
				column--;
				if (column%2 != 0) {
					row++;
				}
			}

			list.DestroyListFruits ();
		}
		public void PlusBigBomb(Fruit fruit){
			SoundMgr.Instance.PlaySound (GameDefine.SOUND_EXPLODE);

			// Targets are chosen by world distance, not grid cells: every tile whose centre lies
			// within 2.08 units, the bomb tile itself included at distance 0.
			const float radius = 2.08f;
			DestroyListItem list = GetDestroyList ();
			foreach (Fruit FruitNew in m_AllFruits) {


				var distance= Vector3.Distance(FruitNew.transform.position, fruit.transform.position);

				if (radius > distance) {
					if(!m_DestroyFruits.Contains (FruitNew)){
						list.AddFruits (FruitNew);
					}
				} 
			}

			Game.Instance.m_BombEffect = 1;
			list.DestroyListFruits ();
		}

		public void PlusSmallBomb(Fruit fruit){

			// Same gathering as PlusBigBomb with a 1.14 unit radius and no explosion sound.
			const float radius = 1.14f;
			DestroyListItem list = GetDestroyList ();
			foreach (Fruit FruitNew in m_AllFruits) {


				var distance= Vector3.Distance(FruitNew.transform.position, fruit.transform.position);

				if (radius > distance) {
					if(!m_DestroyFruits.Contains (FruitNew)){
						list.AddFruits (FruitNew);
					}
				} 
			}

			Game.Instance.m_BombEffect = 1;
			list.DestroyListFruits ();
		}
		public void PlusBombCross(Fruit fruit){
			FruitType type = fruit.Type;
			DestroyListItem list = GetDestroyList ();

			for(int i = 0; i<m_AllFruits.Count ; i++){
				Fruit FruitNew = m_AllFruits[i];

				if (FruitNew.Type == type) {
					if(!m_DestroyFruits.Contains (FruitNew)){
						// Every tile of the bomb's type anywhere on the board is taken; the mark
						// makes its removal show the cross effect.
						FruitNew.m_EffectType = FruitMgr.EFFECT_TYPE__CROSS;
						list.AddFruits (FruitNew);
					}
				} 
			}
		
			list.DestroyListFruits ();
		}

		public void BigPlusBombCross(Fruit fruit){
			FruitType type = fruit.Type;
			// The second type comes from 0 to 3; a match with the bomb's type moves it up by one,
			// so type 2 with roll 2 gives 3 and two different types are cleared.
			FruitType secondType = (FruitType)Random.Range(0,4);
			if(type == secondType){
				if((int)secondType < 4){
					secondType = secondType + 1;
				}else{
					secondType = FruitType.Hazelnut;
				}
			}
			DestroyListItem list = GetDestroyList ();
			
			for(int i = 0; i<m_AllFruits.Count ; i++){
				Fruit FruitNew = m_AllFruits[i];
				
				if (FruitNew.Type == type || FruitNew.Type == secondType) {
					if(!m_DestroyFruits.Contains (FruitNew)){
						FruitNew.m_EffectType = FruitMgr.EFFECT_TYPE__CROSS;
						list.AddFruits (FruitNew);
					}
				} 
			}
			list.DestroyListFruits ();
		}

		private DestroyListItem GetDestroyList(){
			DestroyListItem item = null;
			// A batch with no tiles left is reused; a new one is added only when every batch still
			// holds tiles.
			for (int i=0; i<m_DestroyList.Count; i++) {
				if(m_DestroyList[i].ListSize()<=0){
					item = m_DestroyList[i];
					break;
				}
			}

			if (item == null) {
				item = new DestroyListItem ();
				m_DestroyList.Add (item);
			}
			return item;
		}

		public void findFruit(Fruit fruit){

			// With AddSelectedFruit this floods the connected group of this tile's type, so
			// tapping one tile of a four-tile group makes LinkCount 4 before the release; the
			// duplicate check there ends the recursion.
			List<Fruit> fruits = GetAdjacentFruits (fruit);
			
			for (int i = 0; i < fruits.Count; i++) {
				
				if (fruit.Type == fruits [i].Type) {
					
					AddSelectedFruit (fruits [i]);
				}
			}
		}
		
		public void FindCanTouchFruit(Fruit fruit)
		{
			
			// Same flood fill into m_CanTouchArr, the tiles Twinkle highlights; the selection is
			// untouched.
			List<Fruit> fruits = GetAdjacentFruits(fruit);
			
			for (int i = 0; i < fruits.Count; i++) {
				
				if (fruit.Type == fruits [i].Type) {

					AddCanTouchFruit(fruits [i]);
				}
			}
		
		}
		
		public void AddSelectedFruit(Fruit fruit)
		{
			foreach(Fruit f in m_selectedFruits)
			{
				if(f == fruit)	// 避免重复添加
				return ; 
			}
			
			m_selectedFruits.Add(fruit);
			// Listed for destruction as well, so OutDestroyList counts this tile when its shrink
			// ends.
			m_DestroyFruits.Add (fruit);
			findFruit(fruit);
			
			m_lastSelectTiming = Time.time;
		}

		public void AddCanTouchFruit(Fruit fruit)
		{
			foreach(Fruit f in m_CanTouchArr)
			{
				if(f == fruit)	// 避免重复添加
					return ; 
			}
			
			m_CanTouchArr.Add(fruit);
			FindCanTouchFruit(fruit);
		}

		
		/**
		 * 播放水果消除动画
		 */
		public void DestroyFruits(){
			// Every selected tile is also in m_DestroyFruits, which OutDestroyList counts down.
			foreach(Fruit fruit in m_selectedFruits){
				fruit.Eliminate (false);
				fruit.m_EffectType = FruitMgr.EFFECT_TYPE__SMALL;
			}
		}

		public void ExpiredFruits(Fruit ef,bool active){
			ef.gameObject.SetActive (active);
			// The tile stays in m_AllFruits and in its grid cell until something overwrites it.
			m_ExpiredFruits.Add (ef);
		}

		public void WillDestroy(Fruit ef){
			m_DestroyFruits.Add (ef);
		}

		public int OutDestroyList(Fruit ef){
			int MAXCount = 0;
			// A tile from the linked clear returns how many linked tiles remain; any other tile is
			// removed from every batch and all batch sizes are summed. With three linked tiles the
			// calls return 2, 1, then 0, and the 0 ends the clear.
			if(m_DestroyFruits.Contains (ef)){
				m_DestroyFruits.Remove (ef);
				MAXCount = m_DestroyFruits.Count;
			}else{
				foreach(DestroyListItem list in m_DestroyList){
					list.RemoveFruits (ef);
					MAXCount+=list.ListSize();
				}
			}
			return MAXCount;
		}
		
		/**
		 * 水果下降
		 */
		public void DropFruits(Coord coord){
			// Walks upward from just above the vacated cell so each tile lands in a slot the one
			// below has already left; going top-down would overwrite tiles before they move.
			// Clearing (4,2) moves rows 3, 2, 1, 0 to 4, 3, 2, 1 and spawns a new tile at (0,2).
			for (int i = coord.Row - 1; i >= 0; i--) {
				
				Fruit fruit = m_fruitsArr[i, coord.Column];

				if (fruit == null)
					continue;
				
				fruit.DropDown();
				//设置新的水果坐标
				m_fruitsArr[fruit.Coord.Row, fruit.Coord.Column] = fruit;
			}

			//创建新的水果
			SpawnRandomFruit(new Coord(0, coord.Column));

			// The power-up goes on the new row-0 tile once per raised OnSpawnSPFruit, and only
			// while the selection holds three or more tiles.
			if (LinkCount >= 3 && OnSpawnSPFruit) {
				m_fruitsArr [0, coord.Column].AddPlus ();
				OnSpawnSPFruit = false;
			}
			UIMgr.Instance.PlayCombo (false);
		}
		
		
		public void ResetSelectedFruits(bool failed)
		{
			// On failure the selected tiles get their normal sprite back; both cases then drop the
			// selection, the pending list and the hint lights.
			if (failed) {
				foreach (Fruit fruit in m_selectedFruits) {
				
					fruit.IsSelected = false;
					fruit.IsGray = false;
				}

			}
			m_selectedFruits.Clear();
			m_DestroyFruits.Clear();
			
			StopTwinkle ();
			m_CanTouchArr.Clear ();
			CanTouchFruit = null;
		}


		public void ResetGrayFruits(bool b){
			foreach (Fruit fruit in m_selectedFruits) {
			
				fruit.IsGray = b;
			}
		}

		
		public bool HasFruits(int row, int column)
		{
			// Reads the cell one row below the given row, not the given cell.
			return m_fruitsArr [row + 1, column] != null;
		}
		
		public Fruit GetFruits(int row, int column){
			return m_fruitsArr[row, column];
		}
		
		public bool RegisterFruits(Fruit fruit)
		{
			int row = fruit.Coord.Row;
			int column = fruit.Coord.Column;
			
			// Fills a cell only when it is empty and reports whether it did.
			if(m_fruitsArr[row, column] == null)
			{
				m_fruitsArr[row, column] = fruit;
				return true;
			}
			return false;
		}
		
		public bool IsNeighbour(Fruit a, Fruit b)
		{
			return GetAdjacentFruits(a).Contains(b);
		}

		public List<Fruit> GetAdjacentFruits(Fruit fruit)
		{
			return GetAdjacentFruits (fruit.Coord.Row, fruit.Coord.Column);
		}
		
		/// <summary>
		/// Left, right, above and below, plus two diagonals whose row depends on column parity: for
		/// (2,4) that is (3,3), (3,5), (2,3), (2,5), (1,4), (3,4). Out-of-grid neighbours are left
		/// out; an empty cell comes back as null.
		/// </summary>
		public List<Fruit> GetAdjacentFruits(int row, int column)
		{
			List<Fruit> fruits = new List<Fruit>();
			
			// 如果column是偶数,找row+1，column-1;和row+1,column+1
			if (column % 2 == 0) {
				if (RowCanPlusOne (row) && CanMinusOne (column)) {
					fruits.Add (m_fruitsArr [row + 1, column - 1]);
				}

				if (RowCanPlusOne (row) && ColumnCanPlusOne (column)) {
					fruits.Add (m_fruitsArr [row + 1, column + 1]);
				}
			} else {
				if (CanMinusOne (row) && CanMinusOne (column)) {
					fruits.Add (m_fruitsArr [row - 1, column - 1]);
				}

				if (CanMinusOne (row) && ColumnCanPlusOne (column)) {
					fruits.Add (m_fruitsArr [row - 1, column + 1]);
				}
			}
			
			if (CanMinusOne (column)) {
				fruits.Add (m_fruitsArr [row, column - 1]);
			}

			if (ColumnCanPlusOne (column)) {
				fruits.Add (m_fruitsArr [row, column + 1]);
			}

			if (CanMinusOne (row)) {
				fruits.Add (m_fruitsArr [row - 1, column]);
			}

			if (RowCanPlusOne (row)) {
				fruits.Add (m_fruitsArr [row + 1, column]);
			}
			
			return fruits;
		}

		public void Twinkle()
		{
			UIMgr.Instance.SetRed (true);

			foreach (Fruit fruit in m_CanTouchArr) {

				// Leaves the whole method at the first tile that already has a light, so a
				// repeated call adds no second set.
				if(fruit.transform.Find("light") != null)
					return;
								
				GameObject light = new GameObject();
				SpriteRenderer sr = light.AddComponent<SpriteRenderer>();

				Texture2D texture = Resources.Load ("light") as Texture2D;
				
				sr.sprite = Sprite.Create (texture, new Rect (0, 0, 96, 96), new Vector2 (0.5f, 0.5f));
				light.transform.parent = fruit.transform;
				
				light.transform.localScale = new Vector3 (1, 1, 1);
				
				light.transform.localPosition = new Vector3 (0, 0, -1);

				light.name = "light";
				light.SetActive(true);

				// Alpha fades to zero and back every 0.5 s for as long as the light exists.
				iTween.FadeTo (light,iTween.Hash("amount" , 0,"loopType",iTween.LoopType.pingPong
				                                 ,"time",0.5));

			}
		}



		public void StopTwinkle(){
			UIMgr.Instance.SetRed (false);
			foreach (Fruit fruit in m_CanTouchArr) {
				GameObject.Destroy(fruit.transform.Find("light").gameObject);
			}
			DataManager.Instance.UpdataInterval = true;
		}


		public void CheckPlayable(){
			// Only during play, and only when no chain of three same-type tiles remains.
			if (!IsPlayable() && Game.Instance.GameNowState == GameState.Gameing) {
				ResetAllFruits ();
			}
		}
		
		private bool IsPlayable()
		{
			
			for (int i = 0; i < GridPositions.MAX_COORD.Column; i++) {
				
				for (int j = 0; j < GridPositions.MAX_COORD.Row; j++) {
					
					List<Fruit> fruits = GetAdjacentFruits(j, i);
					
					foreach(Fruit adFruit in fruits){
						
						// A cell counts as playable when a same-type neighbour has another
						// same-type neighbour besides the starting cell; that third tile becomes
						// CanTouchFruit. Every cell is read, so the grid must be full.
						if(adFruit.Type == m_fruitsArr[j, i].Type){
							
							List<Fruit> fruits1 = GetAdjacentFruits(adFruit);
							
							foreach(Fruit adFruit1 in fruits1){
								
								if(adFruit1 == m_fruitsArr[j, i]){
									continue;
								}
								
								if(adFruit1.Type == adFruit.Type){
									
									CanTouchFruit = adFruit1;
									
									return true;
									
								}
								
							}
							
						}
						
						
					}
					
				}
				
			}
			return false;

		}
		
		public void ResetAllFruits()
		{
			ReFruits ();
			Game.Instance.ChangeState (GameState.GameRestFruse);
		}

		public void ReFruits(){
			m_selectedFruits.Clear();
			m_DestroyFruits.Clear();

			StopTwinkle ();
			m_CanTouchArr.Clear ();
			CanTouchFruit = null;

			// Every fruit goes into m_DestroyFruits before any shrink begins, so the count in
			// OutDestroyList cannot reach zero early.
			foreach (Fruit fruit in m_AllFruits) {
				WillDestroy(fruit);
			}
			foreach (Fruit fruit in m_AllFruits) {
				fruit.ResetFruits ();
			}
		}
		
		public void DestroyAllFruits()
		{
			m_selectedFruits.Clear();
			m_DestroyFruits.Clear();
			
			StopTwinkle ();
			m_CanTouchArr.Clear ();
			CanTouchFruit = null;
			
			// Unlike ReFruits, this uses the 0.3 s reset removal, which also clears any power-up;
			// each tile is listed just before its own shrink starts.
			foreach (Fruit fruit in m_AllFruits) {
				m_DestroyFruits.Add(fruit);
				fruit.Eliminate(true);
			}
		}
		
		/// <summary>
		/// Lower-bound check shared by rows and columns.
		/// </summary>
		private bool CanMinusOne(int i){
			return i - 1 >= 0;
		}
		
		public bool RowCanPlusOne(int i){
			return i + 1 < GridPositions.MAX_COORD.Row;
		}
		
		private bool ColumnCanPlusOne(int i){
			return i + 1 < GridPositions.MAX_COORD.Column;
		}
		
		public Fruit FirstFruit
		{
			get{
				if(null != m_selectedFruits && m_selectedFruits.Count != 0)
					return m_selectedFruits[0];
				return null;
			}
		}
		
		public Fruit LastFruit
		{
			get{
				if(null != m_selectedFruits && m_selectedFruits.Count != 0)
					return m_selectedFruits[m_selectedFruits.Count - 1];
				return null;
			}
		}
		
		/// <summary>
		/// Size of the whole flooded selection, not the number of taps.
		/// </summary>
		public int LinkCount
		{
			get{
				return m_selectedFruits.Count;
			}
		}
		
		private float m_lastSelectTiming;
		public float LastSelectTiming
		{
			get{
				return m_lastSelectTiming;
			}
		}

		public bool OnSpawnSPFruit;
	}
}
