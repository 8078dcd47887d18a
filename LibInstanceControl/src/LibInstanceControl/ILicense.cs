/*
 * Declares an interface exposing a read-only BomLicense value.
 */
namespace LibInstanceControl {
	internal interface ILicense {
		InstancesControl.BomLicense License { get; }
	}
}
