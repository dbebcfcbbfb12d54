namespace PrideTro.Models;

/// <summary>
/// Web service reply envelope. State is 0 on failure, 1 on success and 9 on a duplicate.
/// </summary>
public class WebApiResultBaseModel<T>
{
    /// <summary>
    /// 処理結果
    /// 0:失敗
    /// 1:成功
    /// 9:重複
    /// </summary>
    public int State { get; set; }

    /// <summary>
    /// 戻り値
    /// </summary>
    public T Values { get; set; }
}
