using UnityEngine;

public class CommonToggleGroup : SYTARABehaviour
{
	[SerializeField]
	public bool alwaysOneSwitchOn = false;


	[SerializeField]
	private CommonToggle[] groups;

	public CommonToggle currentToggle { get; private set; }


	/// <summary>
	/// Turns off every other toggle when the target is on. With alwaysOneSwitchOn, an off target is
	/// forced back on, so one toggle stays selected.
	/// </summary>
	public void OnSelectButton(CommonToggle target)
	{	
		if(groups != null)	
		{
			HideOtherToggles(target);

			if(alwaysOneSwitchOn)
				if(!target.isOn)
					target.On();

			currentToggle = target;
		}
	}

	private void HideOtherToggles(CommonToggle target)
	{
		CommonToggle toggle;

		for(int i = 0; i < groups.Length; i++)
		{
			toggle = groups[i];
			// When the target is off, the other toggles are left untouched.
			if(target.isOn && toggle != target)
			{
				toggle.Off();
			}
		}
	}
}
