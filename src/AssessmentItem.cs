/*
 * Shows one review row in the hero review list and handles its recommend button. Set copies an
 * AssessmentData into the labels, stretches the background to fit the wrapped text, and either
 * enables or greys out the button. A click sends a recommend request through the AssessmentUI
 * singleton using the row's _ID. When the server confirms, AssessmentUI calls Set_Assess_Count,
 * which updates the count locally without refetching. Start reads AssessmentUI.Instance, so that
 * panel must already exist.
 */
using UnityEngine;

public class AssessmentItem : MonoBehaviour {
    public int _ID;    
    /// <summary>
    /// Set assigns this, and OnAssessmentClick and Set_Assess_Count dereference it, so Set must run
    /// before either of them is called.
    /// </summary>
    private AssessmentData data;
    public UISprite _bgSprite;
    public UILabel _nickLabel;
    public UILabel _textLabel;
    public UILabel _assessmentCount;
    public UILabel _staticlabel_assessment;
    public UISprite _buttonSprite;

	void Start () {
        _staticlabel_assessment.text = InGameMessageTable.GetPropertyFromLanguage("Assessment_recommend");
        // Drags that start on the row's background are forwarded to the shared list camera, so the
        // list scrolls even when the drag begins on a row.
        _bgSprite.GetComponent<UIDragCamera>().draggableCamera = AssessmentUI.Instance._draggable_camera;
	}	
    
    public void Set( AssessmentData data )
    {
        this.data = data;                
        // AssessmentUI finds rows by this value, both to reuse a row and to update one after a
        // recommend reply.
        _ID             = data.index_num;
        _nickLabel.text = string.Format( "Lv.{0} {1}",data.user_level, data.user_nickname);
        _textLabel.text = data.input_text;        
        _assessmentCount.text = data.assessment.ToString();

        // The height grows by the amount the wrapped text is taller than one font line. For
        // example, a label 60 high with font size 20 gives 80 + (60 - 20) = 120.
        _bgSprite.SetDimensions(1126, 80 + ((int)_textLabel.localSize.y - _textLabel.fontSize));

        // Both branches set the collider, colour and alpha, so a reused row is always reset to the
        // state its new data calls for.
        if (data.assessment > 9999 || data.recommend_status)
        {
            BoxCollider Bcol = _buttonSprite.GetComponent<BoxCollider>();
            if (Bcol != null)
            {
                Bcol.enabled = false;
            }
            _buttonSprite.color = Color.gray;
            _staticlabel_assessment.alpha = 0.6f;
        }
        else
        {
            BoxCollider Bcol = _buttonSprite.GetComponent<BoxCollider>();
            if (Bcol != null)
            {
                Bcol.enabled = true;
            }
            _buttonSprite.color = Color.white;
            _staticlabel_assessment.alpha = 1;
        }

    }

    public void OnAssessmentClick()
    {
        // This is the same lock condition used in Set, checked again on click.
        if(data.assessment > 9999 || data.recommend_status)
        {
            return;
        }
        AssessmentUI.Instance.Send_C2S_Book_Hero_Text_Assess(_ID);
    }


    public void Set_Assess_Count()
    {        
        // This edits the local copy only. The server count is seen again only on the next data
        // fetch.
        data.assessment++;
        data.recommend_status = true;

        BoxCollider Bcol = _buttonSprite.GetComponent<BoxCollider>();
        if(Bcol != null)
        {
            Bcol.enabled = false;            
        }
        // The UIButton component is disabled here as well as the collider.
        UIButton _btn = _buttonSprite.GetComponent<UIButton>();
        if(_btn != null)
        {
            _btn.enabled = false;
        }
       
        _buttonSprite.color = Color.gray;

        _staticlabel_assessment.alpha = 0.6f;

        _assessmentCount.text = data.assessment.ToString();
    }
}
