using UnityEngine;

public class fieldData : MonoBehaviour {
	private const string cellName = "fieldCell";					//fieldCell+positionX+positionY
	private const string cellsGroupName = "fieldRow";				//fieldRow+positionX

	public const int defaultIdxX = 8;	//Field Data X Size
	public const int defaultIdxY = 8;	//Field Data Y Size

	/// <summary>
	/// Indexed [x, y]. 0 is empty, and values above 0 are blockType + 1.
	/// </summary>
	private int[,] fieldDataset = new int[defaultIdxX,defaultIdxY];

	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void filedReady() {
		allClear ();
	}

	//데이터들을 다시 0으로 초기화시킨다.
	public void allClear() {
		for (int i = 0; i < defaultIdxX; i++) {
			for (int j = 0; j < defaultIdxY; j++) {
				fieldDataset [i, j] = 0;
			}
		}
	}

	//특정 위치의 블럭 데이터를 리턴한다.
	public int getFieldData(int x, int y) {
		if (x >= 0 && x < defaultIdxX && y >= 0 && y < defaultIdxY) {
			return fieldDataset [x, y];
		}
		// -1 marks a cell off the field, so callers can tell it apart from an empty cell.
		return -1;
	}

	//특정 위치의 블럭 데이터의 원하는 값으로 전환시킨다.
	public void setFieldData(int x, int y, int value) {
		// Writes outside the field are ignored, so shapes hanging over the edge drop those cells.
		if (x >= 0 && x < defaultIdxX && y >= 0 && y < defaultIdxY) {
			fieldDataset [x, y] = value;
		}
	}

	//breakcheck 후 blockset - breakcheck
	//블럭을 놓고 삭제될 라인 배열을 리턴해준다.
	public void breakCheck(ref bool[] rtBreakLineIdxX, ref bool[] rtBreakLineIdxY) {
		bool[] breakLineIdxX = new bool[defaultIdxX];
		bool[] breakLineIdxY = new bool[defaultIdxY];

		// breakLineIdxY[x] is true when column x is full, and breakLineIdxX[y] when row y is full.
		// Both sizes are 8, so the indexes match.
		for (int i = 0; i < defaultIdxX; i++) {
			breakLineIdxY [i] = true;
			for (int j = 0; j < defaultIdxY; j++) {
				if (fieldDataset [i, j] <= 0) {
					breakLineIdxY [i] = false;
					break;
				}
			}
		}

		for (int j = 0; j < defaultIdxY; j++) {
			breakLineIdxX [j] = true;
			for(int i = 0; i < defaultIdxX; i++) {
				if (fieldDataset [i, j] <= 0) {
					breakLineIdxX [j] = false;
					break;
				}
			}
		}
			
		rtBreakLineIdxX = breakLineIdxX;
		rtBreakLineIdxY = breakLineIdxY;
	}


	public void fieldRowDataBreak(ref int[] rtArray, ref bool[] breakLineIdxX, ref bool[] breakLineIdxY) {
		//targetBreakLines의 Flag를 참조하여 해당 라인을 비워준다

		int xBreakLineCount = 0;
		int yBreakLineCount = 0;

		for (int i = 0; i < defaultIdxX; i++) {	
			if (breakLineIdxX [i]) {
				removeDatas (false, i);
				xBreakLineCount++;
			}
		}

		for (int i = 0; i < defaultIdxY; i++) {
			if (breakLineIdxY [i]) {
				removeDatas (true, i);
				yBreakLineCount++;
			}
		}

		//get XY Break Line Count
		int result = xBreakLineCount * defaultIdxX + yBreakLineCount * defaultIdxY - xBreakLineCount * yBreakLineCount;
		// Cells cleared, with crossings counted once. For example, 1 row and 1 column give 8 + 8 -
		// 1 = 15. rtArray needs at least two entries.
		rtArray [0] = result;
		// With no lines cleared, rtArray[1] keeps whatever the caller put there.
		if (xBreakLineCount + yBreakLineCount != 0) {
			rtArray [1] = xBreakLineCount + yBreakLineCount;
		}
	}

	//특정 라인의 데이터를 0으로 초기화시킨다.
	void removeDatas(bool isVertical, int idx) {
		if (isVertical) {
			int colIdx = idx;
			for (int i = 0; i < defaultIdxX; i++) {
				fieldDataset [colIdx, i] = 0;
			}
		} else {
			int rowIdx = idx;
			for (int i = 0; i < defaultIdxY; i++) {
				fieldDataset [i, rowIdx] = 0;
			}
		}
	}
}
