namespace GNSSBase.TropIon
{
    /// <summary>
    /// 对流层模型
    /// </summary>
    public enum TropType
    {
        Hopfield,
        Saatamoinen
    }
}
