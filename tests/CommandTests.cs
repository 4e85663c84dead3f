/*
 * Tests RelayCommand, which runs its delegate on Execute and consults an optional predicate on
 * CanExecute. Also tests ManualTrigger, whose Invoke passes one parameter to every attached
 * TriggerAction.
 */
using System;
using System.Collections.Generic;
using System.Windows.Interactivity;
using GisCore.Utils;
using GisCore.WPF;
using Xunit;

namespace GisCore.Tests
{
    public class CommandTests
    {
        /// <summary>
        /// Records each parameter it receives, so the test can see that every action ran once with
        /// the trigger's value.
        /// </summary>
        private class RecordingAction : TriggerAction
        {
            public readonly List<object> Parameters = new List<object>();

            public override void Invoke(object parameter)
            {
                Parameters.Add(parameter);
            }
        }

        [Fact]
        public void ExecutePassesItsParameter()
        {
            object passed = null;
            var command = new RelayCommand(p => passed = p);

            command.Execute("x");

            Assert.Equal("x", passed);
        }

        [Fact]
        public void CanExecuteFollowsThePredicate()
        {
            // With no predicate, a command can always execute, even with a null parameter.
            Assert.True(new RelayCommand(p => { }).CanExecute(null));
            var command = new RelayCommand(p => { }, p => "yes".Equals(p));
            Assert.True(command.CanExecute("yes"));
            Assert.False(command.CanExecute("no"));
            // The execute delegate is required.
            Assert.Throws<ArgumentNullException>(() => new RelayCommand(null));
        }

        [Fact]
        public void ManualTriggerHandsItsParameterToEachAction()
        {
            var trigger = new ManualTrigger();
            var first = new RecordingAction();
            var second = new RecordingAction();
            trigger.Actions.Add(first);
            trigger.Actions.Add(second);

            trigger.Invoke("p");

            // Each action received the parameter exactly once.
            Assert.Equal(new object[] { "p" }, first.Parameters);
            Assert.Equal(new object[] { "p" }, second.Parameters);
        }
    }
}
