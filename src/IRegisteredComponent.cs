/// <summary>
/// Contract for components that report a base class type through
/// GetRegisteredComponentBaseClassType.
/// </summary>
public interface IRegisteredComponent {
	
	System.Type GetRegisteredComponentBaseClassType ();
}
