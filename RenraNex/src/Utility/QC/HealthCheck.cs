/*
 * Runs a list of checkers against one object and merges their outcomes into a pass flag and a text
 * of failure messages. Each result is kept per checker, so only failed checks contribute text.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace RenraNex.Utility.QC
{
    public class HealthCheck<T>
    {
        private List<IHealthChecker<T>> _checkers = new List<IHealthChecker<T>>();

        public HealthCheck(IEnumerable<IHealthChecker<T>> checkers)
        {
            _checkers.AddRange(checkers);
        }

        public void AddChecker(IHealthChecker<T> checker) => _checkers.Add(checker);

        public bool RunHealthCheck(T objectToCheck, out string message)
        {
            Dictionary<IHealthChecker<T>, HealthCheckResult> results = new Dictionary<IHealthChecker<T>, HealthCheckResult>();

            bool passedAll = true;

            // Every checker runs in the order added, even after one fails.
            foreach (var checker in _checkers)
            {
                var result = checker.Check(objectToCheck);
                passedAll &= result.Passed;

                // Adding the same checker instance twice makes this Add throw, since checkers are
                // dictionary keys.
                results.Add(checker, result);
            }

            message = CompileFailedCheckMessages(results);

            return passedAll;
        }

        private string CompileFailedCheckMessages(Dictionary<IHealthChecker<T>, HealthCheckResult> results)
        {
            StringBuilder messageBuilder = new StringBuilder();

            foreach (var result in results.Where(r => !r.Value.Passed))
            {
                // Each failed message is followed by a blank line; with no failures the message is
                // empty.
                messageBuilder.AppendLine($"{result.Value.Message}");
                messageBuilder.AppendLine();
            }

            return messageBuilder.ToString();
        }
    }

    public class HealthCheckResult
    {
        /// <summary>
        /// False when the parameterless constructor is used.
        /// </summary>
        public bool Passed { get; set; }
        public string Message { get; set; } = "";
        public List<STUDIO.Core.Geometry.Point3d> Locations { get; set; } = new List<STUDIO.Core.Geometry.Point3d>();

        public HealthCheckResult()
        {

        }

        public HealthCheckResult(bool passed,string message)
        {
            Passed = passed;
            Message = message;
        }
    }
}
