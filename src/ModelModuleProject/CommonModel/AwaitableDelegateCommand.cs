/*
 * Non-generic command over AwaitableDelegateCommand<object> that wraps parameterless delegates in
 * lambdas ignoring the command parameter.
 */
using System;
using System.Threading.Tasks;

namespace VELRATOR.ModelModuleProject.CommonModel
{
    public class AwaitableDelegateCommand : AwaitableDelegateCommand<object>
    {
        public AwaitableDelegateCommand(Func<Task> executeMethod)
            : base(o => executeMethod())
        {

        }

        /// <summary>
        /// canExecuteMethod is wrapped the same way and is invoked each time the base calls the
        /// lambda.
        /// </summary>
        public AwaitableDelegateCommand(Func<Task> executeMethod, Func<bool> canExecuteMethod)
            : base(o => executeMethod(), o => canExecuteMethod())
        {

        }
    }
}
