using UnityEngine;
using System.Collections;

public class UIAward : MonoBehaviour
{

    public GameObject holder;
    public UILabel awardLabel;

	// Use this for initialization
	void Start ()
	{
	
	}
	
    void OnEnable()
    {
        
    }

	// Update is called once per frame
	void Update ()
	{
	
	}

    /// <summary>
    /// Shows the amount with a scale-in pop and hides it 1.3 seconds later.
    /// </summary>
    public void showAward(int award)
    {
        holder.SetActive(true);
        awardLabel.text = award.ToString();

        // Grows from a tenth of its size over 0.3 seconds with an overshoot; a tween still running
        // from an earlier award is stopped and the full size restored first.
        iTween.Stop(this.gameObject);
        transform.localScale = Vector3.one;
        iTween.ScaleFrom(this.gameObject, iTween.Hash("scale", Vector3.one / 10f, "time", 0.3f, "easetype", iTween.EaseType.easeOutBack));

        // Stopping earlier coroutines means a new award restarts the 1.3 second timer instead of
        // being hidden early by an old one.
        StopAllCoroutines();
        StartCoroutine(waitFinish() );
    }

    IEnumerator waitFinish()
    {
        yield return new WaitForSeconds(1.3f);
        holder.SetActive(false);
    }
}
