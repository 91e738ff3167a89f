using System.Collections.Generic;
using UnityEngine;


public class NCardEmotionData  
{
    public int m_CardGroup;
    public List<NCardEmotion> m_EmotionList = new List<NCardEmotion>();

    /// <summary>
    /// 감정 타입으로 감정 정보를 얻습니다. (여러개가 있는 경우에는 그 중 하나가 랜덤하게 선택)
    /// </summary>
    /// <param name="emotion">감정타입</param>
    /// <returns>하나의 감정 정보</returns>
    public NCardEmotion GetEmotion(NEmotion emotion)
    {
        // Returns null only for an empty list. With no matching emotion, the first entry is
        // returned whatever its type.
        if (m_EmotionList == null || m_EmotionList.Count == 0)
        {
            return null;
        }

        int count = 0;
        // The buffer is sized to the whole list so every match fits without resizing.
        NCardEmotion[] list = new NCardEmotion[m_EmotionList.Count];

        foreach (NCardEmotion e in m_EmotionList)
        {
            if (e.m_Emotion == emotion)
            {
                list[count++] = e;
            }
        }

        // 리스트에 하나만 있을때
        if (count == 1)
        {
            return list[0];
        }

        // 일치하는 감정이 없을때
        if (count == 0)
        {
            return m_EmotionList[0];
        }

        // Random.Range with int bounds excludes the upper bound, so the index stays within
        // 0..count-1.
        return list[Random.Range(0, count)];
    }

    public class NCardEmotion
    {
        public NEmotion m_Emotion;
        public int m_Level;
        public float m_Chance;
        public NBuffData m_Buff;
    }
}
