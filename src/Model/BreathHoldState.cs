/*
 * Marks a sequence step as either a breath hold or breathing.
 */
namespace ApneaStaticTrainer.Model
{
  public enum BreathHoldState
  {
    Holding,
    Breathing
  }
}
