using UnityEngine;


/// <summary>
/// Open state lives in the Animator bool "IsOpen", so it needs an Animator and a CanvasGroup on the
/// same object.
/// </summary>
public class Menu : MonoBehaviour
{
    private Animator _animator;
    private CanvasGroup _canvasGroup;

    public bool IsOpen
    {
        get { return _animator.GetBool("IsOpen"); }
        set { _animator.SetBool("IsOpen", value); }
    }

	public void Awake()
	{
		_animator = GetComponent<Animator>();
	    _canvasGroup = GetComponent<CanvasGroup>();

		RectTransform rectTransform = this.GetComponent<RectTransform>();
		// Stretches the panel to fill its parent whatever offsets it was authored with.
		rectTransform.offsetMin = rectTransform.offsetMax = new Vector2(0, 0);
	}

	/// <summary>
	/// A closed menu still renders during its close animation, so input is blocked from the flag
	/// rather than from visibility.
	/// </summary>
	public void Update()
	{
		//Disable interactions on this when it's closed / hidden. There are still a few physics raycast stuff that this is required for.
        if (!_animator.GetBool("IsOpen"))
        {
            _canvasGroup.interactable = false;
            _canvasGroup.blocksRaycasts = false;
        }
        else
        {
            _canvasGroup.interactable = true;
            _canvasGroup.blocksRaycasts = true;
        }
	}
}
