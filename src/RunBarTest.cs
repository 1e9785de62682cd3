/*
 * Drives one run bar in an NGUI list: it tracks which Run the bar shows, slides the bar up or down
 * with a TweenPosition, and starts or stops that run's replay in the run browser. While hovered,
 * the bar reports itself to the shared UIM50Manager as the current bar, and it records its save
 * slot there when activated. Setting run refreshes the bar's transparency from the run's beaten
 * state. ActivateRunAndBar and DeactivateRunAndBar are the paired entry and exit paths: the first
 * flags the run active, and the second clears that flag.
 */
using UnityEngine;

public class RunBarTest : MonoBehaviour 
{
       public UISprite runBarSprite;
        
		public RunCategory runCategoryEnum;
        
        public string runCategory;
        
        /// <summary>
        /// The three is… properties below read only runCategoryEnum; none of them consults the
        /// runCategory string.
        /// </summary>
        public enum RunCategory
        {
               saveSlot,
                
                publicRun,
                
                friendRun
        }
        
        public Color _runColor;
        
        public int userRunSaveSlot;
        
        
        public TweenPosition tweenPos;
        
        public Run _run;

        
        public UIM50Manager M50Manager;
        

        public bool isSaveSlot
                        {
                                get{return runCategoryEnum == RunCategory.saveSlot;}
                        }
        
        public bool isPublicRun
                        {
                                get{return runCategoryEnum == RunCategory.publicRun;}
                        }
        
        public bool isFriendsRun
                        {
                                get{return runCategoryEnum == RunCategory.friendRun;}
                        }

        public Color runColor
                        {
                                get
                                {
                                        return _runColor;
                                }
                
                                set
                                {
                                        _runColor = value;
                                }
                        }
        
        public Run run
                        {
                                get
                                {
                                        return _run;
                                }
                        
                                // The assigned run must not be null, since RefreshBeatenUI reads
                                // hasBeenBeaten on it straight away.
                                set
                                {
                                        _run = value;
                                        
                                        RefreshBeatenUI();
                                }
                        }

        public bool isRunNullOrEmpty
                        {
                                get{return _run == null || _run.isNullOrEmpty;}
                        }

        public void RefreshBeatenUI()
        {
                // A beaten run dims the bar to 40% opacity with its colour kept; otherwise the
                // colour is rebuilt from its own channels, which leaves whatever alpha it already
                // has.
                if(_run.hasBeenBeaten)
				{
						runBarSprite.color = new Color(runBarSprite.color.r , runBarSprite.color.g , runBarSprite.color.b , .4f);
				}
        		else
				{		
	                	runBarSprite.color = new Color(runBarSprite.color.r , runBarSprite.color.g , runBarSprite.color.b , runBarSprite.color.a);
				}
        }
        
        public void ActivateRunAndBar()
						{
								if(!isRunNullOrEmpty)
								{
										_run.active = true;
										
										GameManager.Instance.TryEnterRunBrowser();

								}
										// The slot position is recorded and the bar raised even
										// for an empty slot; for an empty slot only the active
										// flag, browser entry and replay start are skipped.
										M50Manager.currentRunPos = userRunSaveSlot;

										SetActiveButHigh();

										if(!isRunNullOrEmpty)
										{
												RunManager.Instance.RunBrowserReplayStart();
												
										}

										if(isSaveSlot)
												EventManager.OnUserRunSlotSelected();
								
								
						}
        
        public void SetActiveButHigh()
						{
								M50Manager.isTouchingARunBar = true;
								
								// Only the y of the tween target changes: 0 is the raised
								// position, while SetActiveButLow uses -50. Play(true) runs the
								// tween forward toward that target.
								tweenPos.to = new Vector3(tweenPos.to.x,0,tweenPos.to.z);
								
								tweenPos.Play(true);
						}
        
        public void SetActiveButLow()
						{
								tweenPos.to = new Vector3(tweenPos.to.x,-50,tweenPos.to.z);
								
								tweenPos.Play(true);
						}
        
        public void DeactivateRunAndBar()
						{
								if(!isRunNullOrEmpty)
								{
										if(_run.isReplayPlaying)
										{		
												_run.StopRunBrowserReplay();
										}

										if(_run!=null)
										{
												_run.active = false;
										}

								}

										// Playing in reverse moves the bar back toward the tween's
										// from position.
										tweenPos.Play(false);

										PlayerController.Instance.mainCameraTransform.GetComponent<Camera>().enabled = false;
				
						}
        
        
        public void PauseReplay()
						{		
								// Forwards to the run with no null check, so a run must be
								// assigned first; UnPauseReplay has the same requirement.
								_run.PauseReplay();
						}

        
	    public void UnPauseReplay()
						{
								_run.UnPauseReplay();
						}
        
        void Update () 
						{
								// Runs every frame, so while this bar is hovered it keeps
								// reasserting itself as the manager's current bar. It is raised
								// only while at least one touch is down.
								if(UICamera.hoveredObject != null &&
														 UICamera.hoveredObject == gameObject)
								{			
										M50Manager.currentRunBar = this;
										
										if(Input.touchCount >0)
										{
					
												SetActiveButHigh();
										}
								}
						
						}
        
        void Awake()
        {
                // Replaces any Inspector-assigned tween with the one on this GameObject; if none
                // is present, the slide methods will fail on a null reference.
                tweenPos = GetComponent<TweenPosition>();
        }
}
