/// <summary>
/// Five integer attribute scores kept as plain data, with no logic.
/// </summary>
public class PetDNA
{
    public int stamina;
    public int act;
    public int charm;
    public int musicl;
    public int fashion;
}

public class GPSPoint
{
    public string id;
    public int conf;
    public double[] loc;
    public int finish_stamp;
}
