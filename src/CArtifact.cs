// An owned artifact and its level.
public class CArtifact {
	public string id;
	public int level;
}
