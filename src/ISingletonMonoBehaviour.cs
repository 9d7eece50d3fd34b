/// <summary>
/// Contract that exposes whether an object reports itself as a singleton object.
/// </summary>
interface ISingletonMonoBehaviour {
    bool isSingletonObject { get; }
}
