/*
 * Sends a numeric page by driving a modem on a serial port through Comm. SendNumber escapes to
 * command mode and hangs up, then tone-dials the pager number. The pause commas, the PIN and the
 * callback digits follow the number in the same dial command. It then sleeps long enough for the
 * call to finish and hangs up again. Open must be called before SendNumber, and Close releases the
 * port.
 */
using System.Text;

namespace LANRITOR.Common
{
    /// <summary>
    /// Sends numeric pages through a modem on a serial port.
    /// </summary>
    public class Pager
    {
        Comm comm;
        public Pager()
        {
            comm = new Comm();
        }

        /// <summary>
        /// The port counts as available if it opens at 115200 baud, 8 data bits, no parity, 1 stop
        /// bit; any exception from Open or Close gives false.
        /// </summary>
        public bool IsPortAvailable(int ComPort)
        {
            try
            {
                comm.Open(ComPort, 115200, 8, Comm.DataParity.Parity_None, Comm.DataStopBit.StopBit_1, 4096);
                comm.Close();
                return true;
            }
            catch
            {
                return false;
            }

        }

        /// <summary>
        /// Sets the message to empty and always reports success.
        /// </summary>
        public bool Initialize(ref string errMsg)
        {
            errMsg = "";

            return true;
        }

        /// <summary>
        /// A port name other than COM1 to COM4 falls back to port 1. Parity text other than Even,
        /// Odd or None selects Mark, and any stop-bit value other than 1 selects two stop bits.
        /// </summary>
        public void Open(string comport, int baudrate, int databit, string dataparity, int datastop)
        {
            int comport1 = 1;

            switch (comport)
            {
                case "COM1":
                    comport1 = 1;
                    break;
                case "COM2":
                    comport1 = 2;
                    break;
                case "COM3":
                    comport1 = 3;
                    break;
                case "COM4":
                    comport1 = 4;
                    break;
            }

            Comm.DataParity parity1;

            switch (dataparity)
            {
                case "Even":
                    parity1 = Comm.DataParity.Parity_Even;
                    break;
                case "Odd":
                    parity1 = Comm.DataParity.Parity_Odd;
                    break;
                case "None":
                    parity1 = Comm.DataParity.Parity_None;
                    break;
                default:
                    parity1 = Comm.DataParity.Parity_Mark;
                    break;
            }

            Comm.DataStopBit stop1;
            if (datastop == 1)
            {
                stop1 = Comm.DataStopBit.StopBit_1;
            }
            else
            {
                stop1 = Comm.DataStopBit.StopBit_2;
            }

            comm.Open(comport1, baudrate, databit, parity1, stop1, 4096);
        }

        public int SendNumber(string phoneNumber, string PIN, string callBackNumber, int wait, ref string errorMessage)
        {
            errorMessage = "";
            try
            {
                // "+++" followed by a two-second pause switches a Hayes-style modem to command
                // mode, and ATH0 then hangs up any open line.
                comm.Write(Encoding.ASCII.GetBytes("+++"));
                System.Threading.Thread.Sleep(2000);

                comm.Write(Encoding.ASCII.GetBytes("ATH0\r"));
                System.Threading.Thread.Sleep(2000);
            }

            catch
            {
                errorMessage = "Message not sent, please check your modem and its settings.";
                return -1;
            }

            try
            {
                // Each comma in the dial string is a pause. A wait below 10 is raised to 10 and
                // then halved, so wait 25 gives 12 commas and wait 5 gives 5.
                if (wait < 10)
                {
                    wait = 10;
                }

                wait = wait / 2;

                string commandStr = "ATDT" + phoneNumber;
                for (int i = 0; i < wait; i++)
                {
                    commandStr += ",";
                }

                // An empty PIN adds nothing.
                if (PIN != "")
                {
                    commandStr += PIN;
                }
                // The callback number is ended with "#", and two more pauses follow it.
                commandStr = commandStr + callBackNumber + "#,,\r\n";


                comm.Write(Encoding.ASCII.GetBytes(commandStr));

                // The sleep grows with the pauses. Example: 12 commas give (12 * 3 + 10) = 46
                // seconds before the modem is escaped and hung up.
                System.Threading.Thread.Sleep((wait * 3 + 10) * 1000);


                comm.Write(Encoding.ASCII.GetBytes("+++"));
                System.Threading.Thread.Sleep(2000);

                comm.Write(Encoding.ASCII.GetBytes("ATH0\r\n"));


                // 0 means the commands were written, and -1 means a write failed; whether the page
                // was received is not checked.
                return 0;
            }

            catch
            {
                errorMessage = "Message not sent, please check your modem and its settings.";
                return -1;
            }
        }

        public void Close()
        {
            comm.Close();
        }
    }
}
