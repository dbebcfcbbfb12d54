namespace PrideTro.Models;

/// <summary>
/// Web service reply envelope. State is 0 on success; any other value is a failure.
/// </summary>
public class WebApiResultBaseModel<T>
{
    /// <summary>
    /// 処理結果
    /// 0:成功
    /// 0以外:失敗
    /// </summary>
    public int State { get; set; }

    /// <summary>
    /// 戻り値
    /// </summary>
    public T Values { get; set; }
}
