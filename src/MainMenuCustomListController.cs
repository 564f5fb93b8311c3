/*
 * Builds a grid of level buttons from a template cell, reads each level's open state and time from
 * PlayerPrefs, and fills each cell's labels. Start must keep its order, because the grid creates
 * cellGameObjects and customCell then reads them alongside levelRecords by the same index. A click
 * passes the cell's own index to PlayRound.
 */
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenuCustomListController : MonoBehaviour {
	public int cellCount;
	public GameObject contentPanel;
	public GameObject cell;

	[HideInInspector]
	public GameObject[] cellGameObjects;

	public int col;
	public int xSpace;
	public int ySpace;

	private int row;

	/*
	 * Level bilgileri... 
     * 
	 */
	public LevelRecord[] levelRecords;

	void Start () {
		generateGridLayoutSystem ();
		getLevelRecord ();
		customCell ();
	}

	private void generateGridLayoutSystem() {
		RectTransform contentPanelRectTransform = contentPanel.GetComponent<RectTransform> ();
		GridLayoutGroup gridLayoutGroup = contentPanel.GetComponent<GridLayoutGroup> ();

		gridLayoutGroup.spacing = new Vector2 (xSpace, ySpace);
		gridLayoutGroup.childAlignment = TextAnchor.UpperCenter;

		// Rows round up, so col must be nonzero; 10 cells over 3 columns gives 4 rows.
		row = Mathf.CeilToInt((float) cellCount / col);

		cellGameObjects = new GameObject[cellCount];
		for (int i = 0; i < cellCount; i++) {
			cellGameObjects[i] = Instantiate (cell);
			cellGameObjects[i].transform.SetParent (contentPanel.transform);
			cellGameObjects [i].name = i.ToString ();

			// Copy of i so each listener keeps its own index, since the loop variable is shared by
			// every lambda.
			int j = i;
			Button btn = cellGameObjects [i].GetComponent<Button> ();
			btn.onClick.AddListener (()=> PlayRound(j));
		}

		// Both sides derive from the panel width, so cells are square; width 600, col 3 and spaces
		// of 20 give 180 by 180.
		gridLayoutGroup.cellSize = new Vector2(contentPanelRectTransform.rect.width / col  - xSpace,
			contentPanelRectTransform.rect.width / col - ySpace);

		float contentHeight = contentPanelRectTransform.rect.height;

		// Grows the panel by the overflow only; 4 rows of 180 plus 80 spacing is 800, and against
		// a height of 500 that adds 300.
		if (row * gridLayoutGroup.cellSize.y + ySpace * row > contentHeight) {
			contentPanelRectTransform.sizeDelta = new Vector2 (0, ((row * gridLayoutGroup.cellSize.y) - contentHeight + (ySpace * row)));
		}

		contentPanelRectTransform.offsetMin = new Vector2 (0, -contentPanelRectTransform.offsetMax.y * 2);
		contentPanelRectTransform.offsetMax = new Vector2 (contentPanelRectTransform.offsetMax.x, 0);

		Destroy (cell);
	}

	/* 
	 * Bu fonksiyon yapılan her oyunun ne kadar zamanda 
	 * geçildiğini gösteriyor.
	 * 
	 * Eğer oyun ilk kez yükleniyorsa TIME ve LEVEL kaydı 
	 * bularak hiç oynanmadığını belirtyoruz.
	 * 
	 ***************************************************** 
	 * PlayerPrefs.SetInt ("TIME-" + lvl, geçilen olan zaman)
	 * TIME-1 = 302 saniye oynandı
	 * 
	 *****************************************************/
	private void getLevelRecord () {
		levelRecords = new LevelRecord[cellCount];

		// A missing marker wipes every saved preference once, then sets the marker so later starts
		// keep their data.
		if (!PlayerPrefs.HasKey ("RESTART-V1-0-0")) {
			PlayerPrefs.DeleteAll ();
			PlayerPrefs.SetInt ("RESTART-V1-0-0", 0);
		}
		if (!PlayerPrefs.HasKey ("LEVEL-0")) {
			PlayerPrefs.SetInt ("LEVEL-0", 0);
			PlayerPrefs.SetInt ("TIME-0", -1);
		}

		for (int i = 0; i < cellCount; i++) {
			// A level counts as open when its LEVEL key exists, whatever its value, and a time of
			// -1 means none recorded.
			if (PlayerPrefs.HasKey ("LEVEL-"+i)) {
				levelRecords [i] = new LevelRecord (i, true, PlayerPrefs.GetInt ("TIME-" + i));
			} else {
				levelRecords [i] = new LevelRecord (i, false, -1);
			}
		}
	}

	private string getTime (int time) {
		string st = string.Empty;
		// 302 seconds gives minute 5 and second 2, each padded to two digits as 05:02.
		int minute = Mathf.FloorToInt (time / 60);
		if (minute < 10) {
			st = st + "0" + minute;
		} else {
			st = st + minute;
		}

		st = st + ":";
		int second = Mathf.CeilToInt (time % 60);
		if (second < 10) {
			st = st + "0" + second;
		} else {
			st = st + second;
		}
			
		return st;
	}

	private void customCell () {
		for (int i = 0; i < cellCount; i++) {
			if (levelRecords [i].open) {
				cellGameObjects [i].transform.GetChild(0).GetComponent<Text>().text = (i + 1)+"";
				cellGameObjects [i].transform.GetChild(1).gameObject.SetActive (false);
			} else {
				cellGameObjects [i].transform.GetChild(0).gameObject.SetActive (false);
			}

			if (levelRecords [i].time != -1) {
				cellGameObjects [i].transform.GetChild(2).GetComponent<Text>().text = getTime(levelRecords [i].time);
			} else {
				cellGameObjects [i].transform.GetChild(2).GetComponent<Text>().text = "-";
			}
		}
	}

	public void PlayRound (int level) {

		if (levelRecords [level].open) {
			// Araba texture'ünü kaydediyoruz.
			PlayerPrefs.SetInt ("CAR_BODY_MATERIAL", GetComponent<MainMenuController> ().lastCarBodyTextureId);

			// The scene name is the zero-based index, while the cell label shows index plus one.
			SceneManager.LoadScene ("" + level);
		}
	}
}
