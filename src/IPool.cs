/// <summary>
/// Told by the PoolManager when an object is handed out and when it is given back.
/// </summary>
public interface IPool {
	void OnPoolActive();
	void OnPoolDeactive();
}
