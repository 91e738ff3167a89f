/*
 * One day cell: UpdateGui stores the step's day and writes the localized day-count label. It
 * forwards the step to the free reward view only when the attendance index equals the shop's
 * seven-day event constant.
 */
using UnityEngine;

public class NPackage7DayGui : MonoBehaviour
{
    public UILabel m_TxDay;
	public NPackage7DayRewardGui m_RewardFree;
    public NPackage7DayRewardGui m_RewardRuby;

    private int m_Index;
    private NAttendanceData.NAttendanceStepData m_AttendanceStepData;

    public void UpdateGui(uint AttendanceIndex, NAttendanceData.NAttendanceStepData stepData)
    {
        m_Index = stepData.m_Day;
        m_AttendanceStepData = stepData;

        if (m_TxDay != null)
        {
            m_TxDay.text = string.Format(NUtil.Localize("Event_Package_Day_Count"), m_AttendanceStepData.m_Day);
        }

        if ((uint)AttendanceIndex == NShopPackageInven.ATTENDENCE_7DAY_EVENT)
        {
            if (m_RewardFree != null)
            {
                m_RewardFree.UpdateGui(AttendanceIndex, stepData);
            }
		}
    }
}
