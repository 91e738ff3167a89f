using UnityEngine;

public class NRtItemManager : NItemManager
{
  // Use this for initialization
  protected override void Start()
  {
    base.Start();
    // The tutorial step is processed once the base manager has started.
    if (NUserInstance.sm_Instance)
      NUserInstance.sm_Instance.ProcessTutorial();
  }

  // Update is called once per frame
  protected override void Update()
  {
    base.Update();
  }
}
