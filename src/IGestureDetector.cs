/// <summary>
/// A contract for types that take CustomInput samples one at a time.
/// </summary>
public interface IGestureDetector
{
	void Enqueue(CustomInput currentInput);
}
