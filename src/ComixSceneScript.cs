/*
 * Plays one comic sequence, chosen by the static MyLevelLoader.comixLevel, and then loads the next
 * scene. Start picks the matching Comix entry, starts its music, activates its text panel and
 * collects that panel's children, so page textures and text children share one index. The arrow
 * buttons move a shared page counter through BtnLR, which decides which buttons show and then
 * calls ShowPage. Start and Skip both lead to BtnLoadLevel.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ComixSceneScript : MonoBehaviour
{

   public UIButton btnL;
   public UIButton btnR;
   public UIButton btnStart;
   public UIButton btnSkip;
    public UITexture comixSprite;
    public List<Comix> comixList;
    List<Texture> comixPages;
    GameObject cComixPanel;
    List<GameObject> pTextList;
    /// <summary>
    /// Current page index, starting at 0 and changed only by BtnLR.
    /// </summary>
    int c;

    int comixLevel;
    /// <summary>
    /// Each entry is one comic: its text panel, its music, its page textures and the scene loaded
    /// after it.
    /// </summary>
    [System.Serializable]
    public struct Comix
    {
        public GameObject comixPagesPanel;
        public AudioClip comixMusicClip;
        public List<Texture> comixPagesList;
        public string levelLoad;
    }

    public void OnEnable () {
       btnL.onClick.Add(new EventDelegate(BtnL));
       btnR.onClick.Add(new EventDelegate(BtnR));
       btnStart.onClick.Add(new EventDelegate(BtnLoadLevel));
       btnSkip.onClick.Add(new EventDelegate(BtnLoadLevel));

    }

    // Use this for initialization
    void Start () {

        comixLevel = MyLevelLoader.comixLevel;
        SetMusic();
        comixPages = comixList[comixLevel].comixPagesList;
        cComixPanel= comixList[comixLevel].comixPagesPanel;
        cComixPanel.SetActive(true);
        pTextList = new List<GameObject>();
        // Each child of the panel is the text for the page with the same index, so the panel needs
        // at least as many children as there are pages.
        for (int i=0; i<cComixPanel.transform.childCount; i++)
        {
            pTextList.Add(cComixPanel.transform.GetChild(i).gameObject);
        }


        BtnLR(0);
    }

    public void BtnLR(int a)
    {

        // Example with three pages: from page 0, BtnR gives c=1, where every button but Start
        // shows. One more press gives c=2, the last page, where Start replaces Skip and R.
        c += a;
        // The last-page check comes first; the left button shows there unless it is also page 0.
        if (c==(comixPages.Count-1))
        {
            btnL.gameObject.SetActive(c != 0);
            btnR.gameObject.SetActive(false);
            btnStart.gameObject.SetActive(true) ;
            btnSkip.gameObject.SetActive(false);
        }
       else if (c == 0)
        {
            btnL.gameObject.SetActive(false);
            btnR.gameObject.SetActive(true);
            btnStart.gameObject.SetActive(false);
            btnSkip.gameObject.SetActive(true);
        }
       else
        {
            btnL.gameObject.SetActive(true);
            btnR.gameObject.SetActive(true);
            btnStart.gameObject.SetActive(false);
            btnSkip.gameObject.SetActive(true);
        }
        ShowPage(c);
    }

    public void ShowPage(int a)
    {
        comixSprite.mainTexture = comixPages[a];
        TweenAlpha.Begin(comixSprite.gameObject, 0.25f, 1).from=0.75f;
        foreach (var item in pTextList)
        {
            item.SetActive(false);
        }
        pTextList[a].SetActive(true);
    }

    void SetMusic()
    {
        var audioS = GetComponent<AudioSource>();
        audioS.clip = comixList[comixLevel].comixMusicClip;
        audioS.volume = 0.1f * MyGameSaver.CMusic;
        audioS.Play();
    }

  public void BtnL()
    {
        BtnLR(-1);
    }

    public void BtnR()
    {
        BtnLR(1);
    }


    /// <summary>
    /// A pending garage request wins over the comic's own levelLoad. The flag is cleared so the
    /// request applies only once.
    /// </summary>
    public void BtnLoadLevel()
    {
        cComixPanel.SetActive(false);
        if (MyLevelLoader.comixLevelGarage == true)
        {
            MyLevelLoader.comixLevelGarage = false;
            MyLevelLoader.LoadLevel("GarageScene");
        }
        else {
            MyLevelLoader.LoadLevel(comixList[comixLevel].levelLoad);
        }

       
    }
}
