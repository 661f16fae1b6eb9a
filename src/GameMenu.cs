using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Handles UI element on game menu
/// </summary>
public class GameMenu : MonoBehaviour {
	
	public GameData gameData;

	public RectTransform transformScore,transformGem,transformIntructionText,transformLeftArrow,transformRightArrow,transformFinger,transformIntructionParent;
	RectTransform transformGameMenu;
	public Text textScore,textGem;
	int score,gemCount;
	string hiddenScore,hiddenGem;
	float ScreenWidth;
	public AudioSource audioStartGame;
	public bool isAnimateFinger;
	// Use this for initialization
	void Start () {
		ScreenWidth=800.0f*((float)Screen.width/Screen.height);
		transformGameMenu=GetComponent<RectTransform>();
		transformGem.anchoredPosition=new Vector2((ScreenWidth/2.0f)-(transformGem.sizeDelta.x*0.7f),transformGem.sizeDelta.x*-0.7f);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	void OnApplicationPause(bool pauseStatus)
	{
		string key="Zk)$*9Z&";
		if(pauseStatus)
		{
			textScore.text=hiddenScore=EncryptDecrypt(textScore.text,key);
			textGem.text=hiddenGem=EncryptDecrypt(textGem.text,key);
		}
		else
		{
			//Turns back only a label the pause scrambled, not one set since or never scrambled
			if(textScore.text == hiddenScore)
			{
				textScore.text=EncryptDecrypt(textScore.text,key);
			}
			if(textGem.text == hiddenGem)
			{
				textGem.text=EncryptDecrypt(textGem.text,key);
			}
		}
		key=null;
	}
	private string EncryptDecrypt(string data,string key)
	{
		string resultStr=string.Empty;
		int keyIndex=0;
		for (int i=0; i<data.Length; i++) {
			resultStr+=(char)(data[i] ^ key[keyIndex]);
			keyIndex++;
			if(keyIndex == key.Length)
			{
				keyIndex=0;
			}
		}
		return resultStr;
	}
	void AnimateFinger()
	{
		if(isAnimateFinger)
		{
			if(transformFinger.anchoredPosition.x > 0.0f)
			{
				LeanTween.scale(transformLeftArrow,new Vector3(1.2f,1.2f,1.2f),0.35f).setLoopPingPong(1);
			}
			else
			{
				LeanTween.scale(transformRightArrow,new Vector3(1.2f,1.2f,1.2f),0.35f).setLoopPingPong(1);
			}
			LeanTween.moveX(transformFinger,(transformFinger.anchoredPosition.x*-1.0f),1.0f).setEase(LeanTweenType.easeInOutSine).setOnComplete(AnimateFinger);
		}
	}
	/// <summary>
	/// Shows the start game.
	/// </summary>
	public void Show()
	{
		SetScore(0);
		SetGem(gameData.GetGem());
		isAnimateFinger=true;
		//Set right finger position
		transformFinger.anchoredPosition=new Vector2(transformFinger.sizeDelta.x*1.0f,transformFinger.anchoredPosition.y);
		transformLeftArrow.localScale=transformRightArrow.localScale=Vector3.one;
		AnimateFinger();
		transformGameMenu.anchoredPosition=Vector2.zero;
		transformIntructionParent.anchoredPosition=Vector2.zero;
	}
	/// <summary>
	/// Hides the game menu.
	/// </summary>
	public void HideGameMenu()
	{
		transformGameMenu.anchoredPosition=new Vector2(ScreenWidth,0.0f);
		transformIntructionParent.anchoredPosition=Vector2.zero;
	}
	/// <summary>
	/// Hides the instruction.
	/// </summary>
	public void HideInstruction()
	{
		isAnimateFinger=false;
		LeanTween.cancel(transformFinger.gameObject);
		LeanTween.cancel(transformRightArrow.gameObject);
		LeanTween.cancel(transformLeftArrow.gameObject);
		transformIntructionParent.anchoredPosition=new Vector2(ScreenWidth,0.0f);
	}
	/// <summary>
	/// Hides the score.
	/// </summary>
	public void HideScore()
	{
		LeanTween.moveY(transformScore,51.0f,0.3f);
	}
	/// <summary>
	/// Shows the score.
	/// </summary>
	public void ShowScore()
	{
		LeanTween.moveY(transformScore,-51.0f,0.3f);
	}
	/// <summary>
	/// Shows the instruction.
	/// </summary>
	public void ShowInstruction()
	{
		//Set right finger position
		transformFinger.anchoredPosition=new Vector2(transformFinger.sizeDelta.x*1.0f,transformFinger.anchoredPosition.y);
		transformLeftArrow.localScale=transformRightArrow.localScale=Vector3.one;
		isAnimateFinger=true;
		AnimateFinger();
		transformIntructionParent.anchoredPosition=Vector2.zero;
	}
	/// <summary>
	/// Sets the score.
	/// </summary>
	/// <param name="value">Value.</param>
	public void SetScore(int value)
	{
		score=value;
		textScore.text=score.ToString();
	}
	/// <summary>
	/// Adds the score.
	/// </summary>
	/// <param name="value">Value.</param>
	public void AddScore(int value)
	{
		score+=value;
		textScore.text=score.ToString();
	}
	/// <summary>
	/// Gets the score.
	/// </summary>
	/// <returns>The score.</returns>
	public int GetSCore()
	{
		return score;
	}
	/// <summary>
	/// Adds the gem in game.
	/// </summary>
	/// <param name="value">Value.</param>
	public void AddGem(int value)
	{
		gemCount+=value;
		textGem.text=gemCount.ToString();
	}
	/// <summary>
	/// Sets the gem.
	/// </summary>
	/// <param name="value">Value.</param>
	public void SetGem(int value)
	{
		gemCount=value;
		textGem.text=gemCount.ToString();
	}
	/// <summary>
	/// Gets the gem.
	/// </summary>
	/// <returns>The gem.</returns>
	public int GetGem()
	{
		return int.Parse(textGem.text);
	}
}
