/*
 * Wraps one invade defence tool data record behind a settable property and holds no other state.
 */
using UnityEngine;

public class NDefenceToolInstance
{
    protected NInvadeDefenceToolData m_InvadeDefenceToolData = null;

    public NDefenceToolInstance()
    {
    }

    public NInvadeDefenceToolData InvadeDefenceToolData
    {
        get { return m_InvadeDefenceToolData; }
        set { m_InvadeDefenceToolData = value; }
    }
}
