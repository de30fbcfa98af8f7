/// <summary>
/// Plain data for attaching one item to another. ParentConnectCData names a parent unit, the
/// parent's joint and the item's own joint. SunItemCData pairs a config name with such a
/// connection.
/// </summary>
public class ParentConnectCData {
    public int parentUnitID;
    public string parentJointName;
    public string selfJointName;

    public ParentConnectCData(int parentUnitID , string parentJointName, string selfJointName) {
        this.parentUnitID = parentUnitID;
        this.parentJointName = parentJointName;
        this.selfJointName = selfJointName;
    }
}
public class SunItemCData {
    public string sunCDName;
    public ParentConnectCData jointInfo;


    public SunItemCData(string sunCDName, int parentUnitID, string parentJointName, string selfJointName) {
        this.sunCDName = sunCDName;
        // Builds a new nested connection from the last three arguments, so each SunItemCData has
        // its own instance.
        jointInfo = new ParentConnectCData(parentUnitID, parentJointName, selfJointName);
    }
}
