/*
 * Plain holder of four string properties named O, N, B and P, with no change notification.
 */
namespace PrideTro.Monitor
{
    internal class ONBPModel
    {

        public string O { get;set; }

        public string N { get; set; }

        public string B { get; set; }

        public string P { get; set; }


    }
}
