/*
 * Lists the run states a programme can be in: stopped, running, paused.
 */
namespace ApneaStaticTrainer.Model
{
  public enum ProgrammState
  {
    Stopped,
    Running,
    Paused
  }
}
