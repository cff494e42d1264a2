/*
 * Drives a layered, constantly moving background and the animated swap between a normal set and a
 * formation set. Start registers the component and, only when registration succeeds, creates three
 * holder objects, builds MovingBackground layers into them and shows one set. Update moves the
 * visible set's layers each frame, or every layer plus the wave while a change is running.
 * ChangeBackground and its coroutine share onChangingBackground: the flag is raised before the
 * coroutine starts and cleared once the incoming holder reaches height zero, after which
 * isFormation flips and only the new set stays active.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class BackgroundControl : MonoBehaviour
{
	public string[] backgroundList;
	public string[] formationBackgroundList;
	public bool isFormation;
	/// <summary>
	/// Setting this true requests one toggle on the next Update, which then clears it.
	/// </summary>
	public bool changeBG;

	private string waveBgId = "BackGroundWave";
	/// <summary>
	/// Units each holder rises per frame, with no frame-time scaling.
	/// </summary>
	private float changeBackgroundSpeed = 0.5f;

	private GameDatabase GD;

	private MovingBackground[] movingList;
	private MovingBackground[] formationList;
	private MovingBackground wave;

	private GameObject normalHolder;
	private GameObject formationHolder;
	private GameObject waveHolder;

	/// <summary>
	/// True from ChangeBackground until the coroutine finishes; while it is set, Update moves every
	/// layer instead of only the shown set.
	/// </summary>
	private bool onChangingBackground;


	void Awake()
	{
		GD = Resources.Load("Database/GameDatabase") as GameDatabase;
	}

	// Use this for initialization
	void Start()
	{
		if( GameCenter.RegistBackgroundControl(this) )
		{
			normalHolder = new GameObject("NormalBG");
			normalHolder.transform.parent = transform;

			formationHolder = new GameObject("FormationBG");
			formationHolder.transform.parent = transform;

			waveHolder = new GameObject("WaveBG");
			waveHolder.transform.parent = transform;

			setupBackground();
			setHolderActive();
		}
	}

	// Update is called once per frame
	void Update()
	{
		if( changeBG ){
			ChangeBackground( !isFormation );
			changeBG = false;
		}

		if( onChangingBackground)
		{
			// formationList and wave exist only in the Game scene, so a change outside it
			// throws here.
			foreach( MovingBackground mb in formationList ){
				mb.move();
			}
			foreach( MovingBackground mb in movingList ){
				mb.move();
			}
			wave.move();
			return;
		}
		else
		{
			foreach( MovingBackground mb in (isFormation)? formationList : movingList ){
				mb.move();
			}
		}
	}


	private void setHolderActive()
	{
		normalHolder.SetActive( !isFormation );
		formationHolder.SetActive( isFormation );

		waveHolder.SetActive(false);
	}

	public void ChangeBackground(bool toFormation)
	{
		onChangingBackground = true;

		if( toFormation ){
			// Only the incoming holder drops to -60; the outgoing one keeps its position and rises
			// with it, so it moves up out of view.
			formationHolder.transform.position = new Vector3(0.0f, -60.0f, 0);
		}else{
			normalHolder.transform.position = new Vector3(0.0f, -60.0f, 0);
		}
		// The wave starts 8 units above the incoming holder and moves in step with it.
		waveHolder.transform.position = new Vector3(0.0f, -52.0f, 0);

		normalHolder.SetActive(true);
		formationHolder.SetActive(true);
		waveHolder.SetActive(true);

		StartCoroutine( onChangeBackground(toFormation) );
	}


	private IEnumerator onChangeBackground(bool toFormation)
	{
		// The loop ends once the incoming holder's y is no longer negative; from -60 at 0.5 per
		// frame, that takes 120 iterations.
		while( (toFormation && (formationHolder.transform.position.y < 0.0f)) || (!toFormation && (normalHolder.transform.position.y < 0.0f)) )
		{
			float speed = (toFormation)? changeBackgroundSpeed : changeBackgroundSpeed;
			normalHolder.transform.Translate( new Vector3(0.0f, speed, 0) );
			formationHolder.transform.Translate( new Vector3(0.0f, speed, 0) );
			waveHolder.transform.Translate( new Vector3(0.0f, speed, 0) );
			yield return null;
		}

		onChangingBackground = false;

		// Both holders snap back to the origin; the wave keeps its offset, but setHolderActive
		// hides it.
		normalHolder.transform.position = Vector3.zero;
		formationHolder.transform.position = Vector3.zero;
		isFormation = toFormation;
		setHolderActive();
	}


	private void setupBackground()
	{
		movingList = new MovingBackground[ backgroundList.Length ];

		for( int i = 0; i < backgroundList.Length; i++ )
		{
			MovingBackground mb = new MovingBackground( GD.GetBackgroundInfo( backgroundList[i] ) );
			mb.init( transform );

			// Layers whose info gave no id stay in the array but are disabled.
			if( mb.id == null ) {
				mb.enable = false;
			}

			movingList[i] = mb;

			mb.setParent(normalHolder.transform);
		}

		// Formation layers and the wave are built only in the Game scene; in any other scene,
		// formationList and wave stay null.
		if( GameCenter.NowSceneType == SystemSceneType.Game )
		{
			formationList = new MovingBackground[ formationBackgroundList.Length ];

			for( int i = 0; i < formationBackgroundList.Length; i++ )
			{
				MovingBackground mb = new MovingBackground( GD.GetBackgroundInfo( formationBackgroundList[i] ) );
				mb.init( transform );

				if( mb.id == null ) {
					mb.enable = false;
				}

				formationList[i] = mb;

				mb.setParent(formationHolder.transform);
			}

			wave = new MovingBackground( GD.GetBackgroundInfo( waveBgId ) );
			wave.init( transform );
			wave.setParent(waveHolder.transform);

		}
	}
}
