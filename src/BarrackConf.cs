using System;

/// <summary>
/// One row of the barracks table: the wall levels ("min-max") it applies to.
/// </summary>
public class BarrackConf
{
    public string wallLevel;

    public static BarrackConf Load(XMLNode node)
    {
        BarrackConf barrackConf = new BarrackConf();
        barrackConf.wallLevel = node.GetValue("@wallLevel");
        return barrackConf;
    }
}
