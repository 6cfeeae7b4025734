using UnityEngine;
using UnityEngine.UI;

public class CommonToggle : SYTARABehaviour
{
	public delegate void OnClick(bool value);

	[SerializeField]
	private Button target;

	[SerializeField]
	private Image targetGraphic;

	[SerializeField]
	private CommonToggleGroup group;

    private OnClick _selectMethod;

	[SerializeField]
	public bool isOn = true;


	private void Awake()
	{
		target.onClick.AddListener(OnSelectButton);

		if(targetGraphic != null)
			targetGraphic.gameObject.SetActive(isOn);
	}

	public void Init(OnClick onSelect)
	{
		_selectMethod = onSelect;
	}
	
	/// <summary>
	/// Only notifies the group when checkGroup is true; the select callback is never invoked from
	/// here.
	/// </summary>
	public void On(bool checkGroup = false)
	{
		isOn = true;
		targetGraphic.gameObject.SetActive(true);

		if(group != null)
			if(checkGroup)
				group.OnSelectButton(this);
	}

	public void Off(bool checkGroup = false)
	{
		isOn = false;
		targetGraphic.gameObject.SetActive(false);

		if(group != null)
			if(checkGroup)
				group.OnSelectButton(this);
	}

	/// <summary>
	/// Ignored until Init supplies a callback. With alwaysOneSwitchOn, turning a toggle off is not
	/// reported, and the group turns it back on.
	/// </summary>
	private void OnSelectButton()
	{
		if(_selectMethod == null || targetGraphic == null)
			return;

		isOn = !isOn;
		targetGraphic.gameObject.SetActive(isOn);

		bool message = true;

		if(group != null)
		{
			if(group.alwaysOneSwitchOn)
			{
				if(!isOn)
					message = false;
			}

			group.OnSelectButton(this);	
		}

		if(message)
			_selectMethod(isOn);
	}
}
