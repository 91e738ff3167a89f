/*
 * Item info dialog for the books view that tracks its open copy in its own static field and
 * destroys its GameObject when closed or told to close.
 */
using UnityEngine;

public class NSimpleItemInfoDlgInBooks : NPanelItemInfoDlgGui
{
  public static NSimpleItemInfoDlgInBooks sm_NSimpleItemInfoDlgInBooks = null;  

  public override void Awake()
  {
    sm_NSimpleItemInfoDlgInBooks = this;
  }

  protected override void OnDestroy()
  {
    base.OnDestroy();
  }

  public override void Close()
  {
    if(sm_NSimpleItemInfoDlgInBooks != null)
    {
      Destroy(sm_NSimpleItemInfoDlgInBooks.gameObject);
    }
    sm_NSimpleItemInfoDlgInBooks = null;
  }

  public override void OnNotify_Close()
  {
    Destroy(gameObject);

    sm_NSimpleItemInfoDlgInBooks = null;
  }
}
