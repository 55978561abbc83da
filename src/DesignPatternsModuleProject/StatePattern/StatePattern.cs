/*
 * Context builds two states that each print their name and then point the context at the other, so
 * successive Context.Func calls alternate between printing State1 and State2. Each state keeps the
 * Context that created it and switches it through its public state1 and state2 fields.
 */
using System;

namespace VELRATOR.DesignPatternsModuleProject.StatePattern
{

    public class State1 : IState
    {
        private Context context;


        public State1(Context context)
        {
            this.context = context;
        }

        public void Func()
        {
            Console.WriteLine("State1");
            // Switching after printing makes the next Context.Func call run State2.
            context.State = context.state2;
        }

    } 

    public class State2 : IState
    {
        private Context context;


        public State2(Context context)
        {
            this.context = context;
        }

        public void Func()
        {
            Console.WriteLine("State2");
            context.State = context.state1;
        }
    }

    public class Context : IState
    {

        public IState state1;
        public IState state2;
        private IState state;

        public Context()
        {
            state1 = new State1(this); 
            state2 = new State2(this); 
            // Both states must exist before this line, and starting at state1 makes the first call
            // print State1.
            State = state1;
        }

        public IState State
        {
            get { return state;  }
            set { state = value;  }
        }

        public void Func()
        {
            State.Func();
        }
    }
}
