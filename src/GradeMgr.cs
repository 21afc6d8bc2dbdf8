/// <summary>
/// 等级管理: CurGrade counts the items completed in all worlds and goes with each withdrawal.
/// </summary>
public class GradeMgr : Singleton<GradeMgr>
{
    private const string CUR_GRADE_KEY = "CurGrade";
    private int m_CurGrade;

    public int CurGrade
    {
        get => m_CurGrade;
        set
        {
            m_CurGrade = value;
            LocalSave.SetInt(CUR_GRADE_KEY, value);
        }
    }

    public void Init()
    {
        m_CurGrade = LocalSave.GetInt(CUR_GRADE_KEY);
        InitMsg();
    }

    public void Clear()
    {
        ClearMsg();
    }

    private void InitMsg()
    {
    }

    private void ClearMsg()
    {
    }
}
