using UnityEngine;

public partial class NRealTurnBuffInstance : NBuffInstance 
{
    /// <summary>
    /// Coroutine handle, null until a timer routine is started.
    /// </summary>
    protected UnityEngine.Coroutine m_Coroutine = null;
    protected NBuffLine m_BuffLine = null;

    public NRealTurnBuffInstance()
    {
        
    }

    /// <summary>
    /// Read-only; stays null unless a derived member assigns m_BuffLine.
    /// </summary>
    public NBuffLine BuffLine
    {
        get
        {
            return m_BuffLine;
        }
    }
}
