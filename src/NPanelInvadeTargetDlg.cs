using UnityEngine;

// 기존 Page 제거로 인하여 오브젝트를 활용하지 않는다.
public class NPanelInvadeTargetDlg : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
