/*
 * An immutable choice of a salvor with employee id, towing vehicle id and job count, all set once
 * in the constructor.
 */
namespace DriverApp.Domain
{
    public class SalvorOption
    {
        public string Name { get; }
        public string EmployeeId { get; }

        public string TowingVehicleId { get; }

        public int AssignedJobs { get; }

        /// <summary>
        /// Puts the job count after the name: name "A" with 3 jobs gives "A (3)". ToString gives
        /// only the name.
        /// </summary>
        public string Description => $"{Name} ({AssignedJobs})";

        public SalvorOption(string name, string employeeId, string towingVehicleId, int assignedJobs)
        {
            Name = name;
            EmployeeId = employeeId;
            TowingVehicleId = towingVehicleId;
            AssignedJobs = assignedJobs;
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
