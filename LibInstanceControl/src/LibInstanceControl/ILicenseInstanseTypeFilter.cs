/*
 * Declares an interface that initializes license type from instance content.
 */
namespace LibInstanceControl
{
	interface ILicenseInstanseTypeFilter
	{
		void InitLicenseType(InstancesControl.INSTANCECONTENT instanceContent);
	}
}
