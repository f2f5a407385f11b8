/*
 * Holds one ball's type, state and power, and picks its material from them. On each unpaused
 * physics step it copies its position and velocity into record fields, so that other threads read
 * a snapshot and not the live transform.
 */
using UnityEngine;

public class Ctr_Ball : MonoBehaviour
{
    public Type_Ball BallType;
    public Type_BallState BallState;
    public int PowerNum;

    Vector3 m_vVelocity;
    //主线程记录，存档线程读取
    Vector3 m_vRecordPos;
    Vector3 m_vRecordVelocity;
    MeshRenderer m_Render;

    public void Init(Type_Ball type, Type_BallState state, int nPower, Vector3 vVelocity)
    {
        BallState = state;
        PowerNum = nPower;
        m_vVelocity = vVelocity;
        SetType(type);
        // Records right away, so a new ball has a snapshot before its first FixedUpdate.
        Record();
    }

    public void SetType(Type_Ball type)
    {
        BallType = type;
        if (m_Render == null)
            m_Render = GetComponent<MeshRenderer>();

        switch (BallType)
        {
            case Type_Ball.Bomb:
                m_Render.material = Manager_Asset._Instance.GetMaterByName("Special", 0);
                break;
            case Type_Ball.Random:
                m_Render.material = Manager_Asset._Instance.GetMaterByName("Special", 1);
                break;
            default:
                int nSkin = Manager_Game._Instance.MePlayer.GetBallSkinData().ID;
                // Normal balls use the player's current ball skin, with the VIP ball first. The
                // material index is GetMaterIndex(PowerNum) minus one, so PowerNum must be set
                // first, as Init does before calling SetType.
                m_Render.material = Manager_Asset._Instance.GetMaterByID(nSkin, Manager_Math._Instance.GetMaterIndex(PowerNum) - 1);
                break;
        }
    }

    void Record()
    {
        m_vRecordPos = transform.position;
        m_vRecordVelocity = m_vVelocity;
    }

    void FixedUpdate()
    {
        if (Manager_Game._Instance.IsPause)
            return;
        Record();
    }

    public Vector3 GetRecordPos()
    {
        return m_vRecordPos;
    }

    public Vector3 GetRecordVelocity()
    {
        return m_vRecordVelocity;
    }
}
