using UnityEngine;

/// <summary>
/// Makes player-like nicknames for robots: a surname followed by one or two given-name characters,
/// e.g. "王小明".
/// </summary>
public class TRRandomName
{
    private string[] surnames = new string[] {
        "王", "李", "张", "刘", "陈", "杨", "黄", "赵", "吴", "周",
        "徐", "孙", "马", "朱", "胡", "郭", "何", "林", "高", "罗",
    };

    private string[] givenNames = new string[] {
        "小", "明", "伟", "芳", "军", "磊", "静", "强", "丽", "洋",
        "勇", "艳", "杰", "娟", "涛", "超", "霞", "平", "刚", "飞",
        "海", "鹏", "华", "龙", "云", "峰", "斌", "波", "宇", "晨",
    };

    public string GetOneName()
    {
        string name = surnames[Random.Range(0, surnames.Length)] + givenNames[Random.Range(0, givenNames.Length)];
        if (Random.Range(0, 2) == 1)
        {
            name += givenNames[Random.Range(0, givenNames.Length)];
        }
        return name;
    }
}
