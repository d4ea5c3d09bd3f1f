// One row of the artifact table.
public class CArtifactData {
	public string id;
	public int nameTextCode;
	public int descTextCode;
	public int iconIdx;
	public int maxLevel;
	public float value;	// effect per level
	public string unit;
}
