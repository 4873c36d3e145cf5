/*
 * Defines a closed set of named triggers for the tournament state machine as instances of a sealed
 * class rather than enum members.
 */
namespace Braravex.SUG.TM.StateMachine
{
    public sealed class TMTrigger
    {
        private readonly string displayName;
        /// <summary>
        /// The constructor is private, so the ten static fields below are the only instances. With
        /// no Equals override, triggers compare by reference, and Name repeats the field's own
        /// identifier; for example, ON_LEAVE.Name is "ON_LEAVE".
        /// </summary>
        private TMTrigger ( string displayName ) { this.displayName = displayName; }
        public string Name { get { return displayName; } }

        public static readonly TMTrigger ON_START                               = new TMTrigger ( "ON_START" );
        public static readonly TMTrigger ON_INITIALIZATION_SUCCESSFUL           = new TMTrigger ( "ON_INITIALIZATION_SUCCESSFUL" );
        public static readonly TMTrigger ON_OBTAIN_BALL                         = new TMTrigger ( "ON_OBTAIN_BALL" );
        public static readonly TMTrigger ON_SELECT_TARGET_HOLE                  = new TMTrigger ( "ON_SELECT_TARGET_HOLE" );
        /// <summary>
        /// A successful swing has four separate triggers: plain, hole completed, tournament
        /// completed and ball lost.
        /// </summary>
        public static readonly TMTrigger ON_SEND_SWING_SUCCESSFUL               = new TMTrigger ( "ON_SEND_SWING_SUCCESSFUL" );
        public static readonly TMTrigger ON_SEND_SWING_SUCCESSFUL_HOLE_COMPLETED= new TMTrigger ( "ON_SEND_SWING_SUCCESSFUL_HOLE_COMPLETED" );
        public static readonly TMTrigger ON_SEND_SWING_SUCCESSFUL_HOLE_COMPLETED_TOURNAMENT_COMPLETED
                                                                                = new TMTrigger ( "ON_SEND_SWING_SUCCESSFUL_HOLE_COMPLETED_TOURNAMENT_COMPLETED" );
        public static readonly TMTrigger ON_SEND_SWING_SUCCESSFUL_BALL_LOST     = new TMTrigger ( "ON_SEND_SWING_SUCCESSFUL_BALL_LOST" );
        public static readonly TMTrigger ON_FINISHED                            = new TMTrigger ( "ON_FINISHED" );
        public static readonly TMTrigger ON_LEAVE                               = new TMTrigger ( "ON_LEAVE" );
    }
}
