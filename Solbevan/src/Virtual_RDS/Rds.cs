/*
 * Runs one session with one or more RDS encoders over a link built from the COM settings. Connect
 * subscribes to link events, opens the link and waits for its Connected event, sends the password,
 * raises connected and starts a thread-pool worker. The worker reads the source files, sends PSN
 * and RT packets in a loop and updates the main form until Close sets CloseThread. Replies arrive
 * through Link_Received, which signals AckMsg or NAckMsg; the senders reset those events, send,
 * and then wait on them. Each packet is STX, type, pointer, payload, ETX and an XOR checksum.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using System.IO;
using System.Text;

using Solbevan.Util.DeviceLink;
using Solbevan.Util.Common;

namespace Solbevan.Virtual_RDS
{
    /// <summary>
    /// Class that implements the Virtual_RDS
    /// </summary>
    class Rds : IRds
    {
        private IMainForm mainForm;
        private IDeviceLink link;
        /// <summary>
        /// Milliseconds that OpenLink waits for the link's Connected event before it gives up.
        /// </summary>
        private int OpenTimeout = 5000;
        /// <summary>
        /// Set by Link_Open and reset by Link_Closed; OpenLink waits on it after opening the link.
        /// </summary>
        private ManualResetEvent LinkOn = new ManualResetEvent(false);
        /// <summary>
        /// Set by Close and reset by Connect; the worker loop waits on it for up to CloseTimeout on
        /// each pass and stops once it is set.
        /// </summary>
        private ManualResetEvent CloseThread = new ManualResetEvent(false);
        private EventHandler connected;
        private EventHandler disconnected;
        /// <summary>
        /// One entry per RDS, built by InitRDSList; entry 0 also drives the acknowledged mode and
        /// the scroll text.
        /// </summary>
        private RdsTxtToSend[] rdstxt;
        private IncomingMessage StatusMsg = new IncomingMessage();
        private IncomingMessage AckMsg = new IncomingMessage();
        private IncomingMessage NAckMsg = new IncomingMessage();
        private IncomingMessage ErrorMsg = new IncomingMessage();

        /// <summary>
        /// Creates a new instance of this Rds for the specified main form.
        /// </summary>
        /// <param name="mainForm">
        /// The main form of this Virtual Rds.
        /// </param>
        internal Rds(IMainForm mainForm)
        {
            this.mainForm = mainForm;
            try
            {
                // When this throws, the message is shown and logged and the constructor returns
                // before InitRDSList, leaving link and rdstxt null; Connect then does nothing
                // because of its link check.
                link = LinkFactory.CreateLink(mainForm.Setting.ComSettings);
            }
            catch (Exception exception)
            {
                MessageBox.Show(exception.Message);
                mainForm.Log.Append(Properties.Resources.ConnectionFail_msg + exception.Message, true);
                return;
            }
            InitRDSList();
        }

        /// <summary>
        /// Connects to the Rds with the current settings.
        /// </summary>
        public void Connect()
        {
            if (link == null) return;

            SetupLinkEvents();

            // OpenLink closes the link itself on failure, so a plain return is enough here.
            if (OpenLink() == false) return;

            // Satellite with exactly one RDS sends the password for VRDS1 without waiting for a
            // reply. Every other case, including Satellite with several RDSs, needs an ACK for the
            // password of rdstxt[0], which InitRDSList also names VRDS1.
            if (mainForm.Setting.Satellite == true &&
                mainForm.Setting.RDSs_to_send == 1)
            {
                if (SendPassword(Constants.ValNamePrefix + 1) == false)
                {
                    CloseLink();
                    return;
                }
            }
            else if (SendPasswordWithAck() == false)
            {
                CloseLink();
                return;
            }

            // Subscribers hear of the connection before the worker starts sending.
            connected(this, EventArgs.Empty);

            // Close leaves CloseThread set; without this reset, a worker started after a Close
            // would leave its loop at its first wait.
            CloseThread.Reset();
            ThreadPool.QueueUserWorkItem(o => ReadTxtAndSendToRDS());
        }

        /// <summary>
        /// Closes the connection to the Rds.
        /// </summary>
        public void Close()
        {
            // The worker sees the set event at its next wait, which then returns at once, so a
            // pass of sending already under way runs to its end first.
            link.Close();
            CloseThread.Set();
        }

        /// <summary>
        /// On connected event handler.
        /// </summary>
        public event EventHandler Connected
        {
            add { connected += value; }
            remove { connected -= value; }
        }

        /// <summary>
        /// On disconnected event handler.
        /// </summary>
        public event EventHandler Disconnected
        {
            add { disconnected += value; }
            remove { disconnected -= value; }
        }

        //this is a method to disconnect the Rds from the serial port, it is not implemented
        private void DisconnectFromSerialPort()
        {
            throw (new Exception("This method has not been implemented."));
        }

        //this is a method to open the Rds Link port
        private bool OpenLink()
        {
            try
            {
                link.Open();

                // LinkOn is set by Link_Open when the link raises Connected; if that does not
                // happen within OpenTimeout, 5000 ms, the open counts as failed.
                if (LinkOn.WaitOne(OpenTimeout,false) == false)
                {
                    mainForm.Log.Append(Properties.Resources.ConnectionNotOpen_msg, true);
                    CloseLink();
                    return false;
                }
            }
            catch (NullReferenceException exception)
			{
                // Every catch in this method does the same thing: log with the exception text,
                // close the link and return false; they differ only in the exception type they
                // take.
                mainForm.Log.Append(Properties.Resources.ConnectionNotOpen_msg + exception.Message, true);
                CloseLink();
                return false;
            }
            catch (InvalidOperationException exception)
			{
				mainForm.Log.Append(Properties.Resources.ConnectionNotOpen_msg + exception.Message, true);
                CloseLink();
                return false;
			}
			catch (LinkException exception)
			{
				mainForm.Log.Append(Properties.Resources.ConnectionNotOpen_msg + exception.Message, true);
                CloseLink();
                return false;
			}
            catch (Exception exception)
            {
                mainForm.Log.Append(Properties.Resources.ConnectionNotOpen_msg + exception.Message, true);
                CloseLink();
                return false;
            }

            return true;
        }

        //this is a method to close the Rds Link port
        private void CloseLink()
        {
            link.Close();
        }

        //sets up the link events
        private void SetupLinkEvents()
        {
            // Taken off first, so a Connect after a Close does not subscribe them twice.
            link.Connected -= new EventHandler(Link_Open);
            // Removal works with a newly built delegate because delegates with the same target and
            // method compare equal, and removing a handler that is not attached does nothing.
            link.Disconnected -= new EventHandler(Link_Closed);
            link.Received -= new ReceivedEventHandler(Link_Received);
            link.ReceivedError -= new ReceivedErrorEventHandler(Link_ReceivedError);
            link.Connected += new EventHandler(Link_Open);
            link.Disconnected += new EventHandler(Link_Closed);
            link.Received += new ReceivedEventHandler(Link_Received);
            link.ReceivedError += new ReceivedErrorEventHandler(Link_ReceivedError);
        }

        //it's called when the Link is opened successfully.
        private void Link_Open(object sender, EventArgs e)
        {
            LinkOn.Set();
        }

        //it's called when the Link is closed and calls the correspondent function.
        private void Link_Closed(object sender, EventArgs e)
        {
            // Resetting here makes the next OpenLink wait for a fresh Connected event instead of
            // passing on an old signal.
            LinkOn.Reset();

            disconnected(this, EventArgs.Empty);
        }

        //it's called when some data are received from the Link and controls if the transmission is ack or not. 

        private void Link_Received(object sender, ReceivedDataEventArgs e)
        {
            StringBuilder SBuilder = new StringBuilder();
            SBuilder.Append(e.Data);

            // The data is turned into text through StringBuilder.Append, and only its first
            // character counts; it is compared as a number with the ACK and NACK bytes, 0x06 and
            // 0x15, and any other first character is ignored. An empty text makes the [0] index
            // throw.
            int receivedCharacter = SBuilder.ToString().ToCharArray()[0];

            switch (receivedCharacter)
            {
                case Constants.ACK:
                    // Set releases one sender waiting in SendPasswordWithAck or
                    // SendTextFileWithAck, and the AutoResetEvent then clears itself; with no
                    // waiter it stays set until it is reset.
                    AckMsg.Value = Properties.Resources.Acknoledge_lbl;
                    AckMsg.New.Set();
                    SBuilder.Remove(0, 1);
                    break;

                case Constants.NACK:
                    NAckMsg.Value = Properties.Resources.NotAcknoledge_lbl;
                    NAckMsg.New.Set();
                    SBuilder.Remove(0, 1);
                    break;
            }
        }

        //it's called when some data are received from the Link and controls if they are corrupted or not
        private void Link_ReceivedError(object sender, ReceivedErrorEventArgs e)
        {
            // The error is stored and signalled, but no method of this class waits on
            // ErrorMsg.
            ErrorMsg.Value = e.ToString();
            ErrorMsg.New.Set();
        }

        //this it's a method to read from the registry the primary area code
        private void Password(out byte[] Pass, string valName)
        {
            // Starting from an empty string means a failed registry read, which is logged without
            // a time, still yields an array; that empty array then makes DataToSend throw
            // NullReferenceException, which the sending methods catch and turn into false.
            string pswrd = "";

            try
            {
                pswrd = mainForm.RegistryEd.ReadRegistryForPsswrd(valName);
            }
            catch (Exception exception)
            {
                mainForm.Log.Append(Properties.Resources.PasswordNotRead_msg + exception.Message);
            }

            // Longer passwords are cut to maxPasswrdLen, 5, so a stored ABCDEFG is sent as ABCDE;
            // shorter ones are sent as they are, with no padding.
            if (pswrd.Length > Constants.maxPasswrdLen)
                pswrd = pswrd.Remove(Constants.maxPasswrdLen);

            Pass = ByteEncoding.ASCII8.GetBytes(pswrd);
        }
        
        //it's a method to send ups the initial pasword sets to activate the rds
        private bool SendPassword(string valname)
        {
            byte[] Pass;
            Password(out Pass, valname);

            byte[] SendData;
            try
            {
                // The packet has type PassCode and pointer 0, so five password bytes give a
                // ten-byte packet. Nothing waits for a reply here, so success only means that the
                // send did not throw.
                DataToSend(out SendData, Pass, Constants.PassCode, 0x00);
                link.Send(SendData, 0, SendData.Length);
            }
            catch (ArgumentNullException argNullException)
            {
                mainForm.Log.Append(Properties.Resources.ConnectionFail_msg + argNullException.Message, true);
                return false;
            }
            catch (NullReferenceException nullRefException)
            {
                mainForm.Log.Append(Properties.Resources.ConnectionFail_msg + nullRefException.Message, true);
                return false;
            }
            catch (InvalidOperationException invalidOpException)
            {
                mainForm.Log.Append(Properties.Resources.ConnectionFail_msg + invalidOpException.Message, true);
                return false;
            }
            catch (LinkException linkException)
            {
                mainForm.Log.Append(Properties.Resources.ConnectionFail_msg + linkException.Message, true);
                return false;
            }

            // Only the four caught exception types become false; any other exception from the
            // encoding or from link.Send reaches the caller.
            return true;
        }

        //it's a method to send ups the initial pasword sets to activate the rds
        private bool SendPasswordWithAck()
        {
            byte[] Pass;
            // Uses the value name of rdstxt[0], so in this mode only the first RDS is addressed.
            Password(out Pass, rdstxt[0].PassValName);

            byte[] SendData;
            try
            {
                DataToSend(out SendData, Pass, Constants.PassCode, 0x00);
                // Both events are cleared before sending, so an ACK or NACK left over from an
                // earlier packet is not taken as the reply to this one.
                AckMsg.New.Reset();
                NAckMsg.New.Reset();
                link.Send(SendData, 0, SendData.Length);

                // The method waits up to one second for an ACK. Without one, it waits another
                // second for a NACK, which only picks the log text; the result is false either
                // way, so a silent device costs two seconds.
                if (!AckMsg.New.WaitOne(1000, false))
                {
                    if (NAckMsg.New.WaitOne(1000, true))
                    {
                        mainForm.Log.Append(Properties.Resources.ConnectionFail_msg + Properties.Resources.NACKreceived_msg, true);
                    }
                    else
                    {
                        mainForm.Log.Append(Properties.Resources.ConnectionFail_msg + Properties.Resources.TimeoutErr_msg, true);
                    }

                    return false;
                }
            }
            catch (ArgumentNullException argNullException)
            {
                mainForm.Log.Append(Properties.Resources.ConnectionFail_msg + argNullException.Message, true);
                return false;
            }
            catch (NullReferenceException nullRefException)
            {
                mainForm.Log.Append(Properties.Resources.ConnectionFail_msg + nullRefException.Message, true);
                return false;
            }
            catch (InvalidOperationException invalidOpException)
            {
                mainForm.Log.Append(Properties.Resources.ConnectionFail_msg + invalidOpException.Message , true);
                return false;
            }
            catch (LinkException linkException)
            {
                mainForm.Log.Append(Properties.Resources.ConnectionFail_msg + linkException.Message, true);
                return false;
            }
            return true;
        }

        //it's a method to create the data packet to send to the rds
        private void DataToSend(out byte[] sendData, byte[] dataToSend, byte dataType, byte pointer)
        {
            // An empty payload throws NullReferenceException, which the callers' catch clauses
            // take.
            if (dataToSend.Length == 0) throw new NullReferenceException();
            int indexToSend = 0;

            // Five framing bytes surround the payload: an 11-byte PSN payload gives 16 bytes and a
            // 66-byte RT payload gives 71.
            sendData = new byte[5 + dataToSend.Length];
            //Adding the start value of the data format.
            sendData[indexToSend++] = Constants.STX;
            //Adding the data type Value.
            sendData[indexToSend++] = dataType;
            //Adding the program pointer index.
            sendData[indexToSend++] = pointer;
            //Adding the params value.
            for (int index = 0; index < dataToSend.Length; index++)
                sendData[indexToSend++] = dataToSend[index];
            //Adding the end value of the data format.
            sendData[indexToSend++] = Constants.ETX;
            //Adding the checksum to the Value to send.
            sendData[indexToSend++] = MakeCheckSum(sendData);
        }

        //it's a method that calculates the checksum in a data packet
        byte MakeCheckSum(byte[] sendData)
        {
            if (sendData.Length == 0) throw new NullReferenceException();
            // XOR of every byte. DataToSend calls this while the last slot is still 0, which
            // leaves the XOR unchanged, so the result covers STX through ETX; for example, bytes
            // 0x02, 0x08, 0x00, 0x41, 0x03 give 0x48.
            byte checksum = 0;

            for (int index = 0; index < sendData.Length; index++)
            {
                checksum = (byte)(checksum ^ sendData[index]);
            }
            return checksum;
        }

        //this it's a method to create the list of the texts to send to each rds
        private void InitRDSList()
        {
            // SourceFiles must hold at least RDSs_to_send entries, or the SourceFiles index below
            // throws.
            rdstxt = new RdsTxtToSend[mainForm.Setting.RDSs_to_send];

            for (int index = 0; index < mainForm.Setting.RDSs_to_send; index++)
            {
                rdstxt[index] = new RdsTxtToSend();
                rdstxt[index].NrOfPsnMessage = mainForm.Setting.Number_Of_Psn_Msg;
                rdstxt[index].PsnList = new string[mainForm.Setting.Number_Of_Psn_Msg];
                // Value names count from 1: entry 0 gets VRDS1, entry 1 gets VRDS2.
                rdstxt[index].PassValName = Constants.ValNamePrefix + (index+1);
                rdstxt[index].FilePath = mainForm.Setting.SourceFiles[index].Path;
            }
        }

        //this is a method that writes in the main form the current text state
        private void WriteTextToScroll(int nrOfFields)
        {
            // Only the first RDS is reported. A changed text picks the Change message, or
            // FileEmpty when the text is empty; an unchanged text picks Unchange without checking
            // for empty text. Scrolling shows the text itself, otherwise the field count
            // nrOfFields.
            if (rdstxt[0].Change)
            {
                if (rdstxt[0].InputFileText.Length > 0)
                {
                    if (rdstxt[0].ScrollEngaged)
                    {
                        mainForm.TextToScroll = Properties.Resources.Scroll_msg
                                            + rdstxt[0].InputFileText + Properties.Resources.Change_msg;
                    }
                    else
                    {
                        mainForm.TextToScroll = Properties.Resources.NoScroll_msg 
                                            + nrOfFields + Properties.Resources.FieldSend_msg 
                                            + Properties.Resources.Change_msg;
                    }
                }
                else
                {
                     mainForm.TextToScroll = Properties.Resources.FileEmpty_msg;
                }

            }
            else
            {
                if (rdstxt[0].ScrollEngaged)
                {
                    mainForm.TextToScroll = Properties.Resources.Scroll_msg
                                            + rdstxt[0].InputFileText + Properties.Resources.Unchange_msg;
                }
                else
                {
                    mainForm.TextToScroll = Properties.Resources.NoScroll_msg
                                            + nrOfFields + Properties.Resources.FieldSend_msg 
                                            + Properties.Resources.Unchange_msg;
                }
            }

        }

        //this is a method to send the input text to the rds with ack
        private void SendTextFileWithAck()
        {
            byte[] SendData;
            byte[] psnToSend;
            for (int index = 0; index < mainForm.Setting.Number_Of_Psn_Msg; index++)
            {
                // 11 bytes: a page digit, two rotation digits and eight PSN characters, as filled
                // by MakePsnData.
                psnToSend = new byte[11];
                // An empty PSN string, or PSN switched off, sends the slot with rotation 0 instead
                // of Setting.Rotation.
                if (rdstxt[0].PsnList[index].Length > 0 && mainForm.Setting.Psn == true)
                {
                    MakePsnData(ref psnToSend, 0, index, mainForm.Setting.Rotation);
                    // The pointer is Psn_Index plus the slot number cut to a byte, so it wraps
                    // past 255: Psn_Index 250 and slot 10 give 4.
                    DataToSend(out SendData, psnToSend,
                        Constants.PsnPageCode,
                        (byte)(mainForm.Setting.Psn_Index + index));
                }
                else
                {
                    MakePsnData(ref psnToSend, 0, index, 0);
                    DataToSend(out SendData, psnToSend,
                        Constants.PsnPageCode,
                        (byte)(mainForm.Setting.Psn_Index + index));
                }
                try
                {
                    AckMsg.New.Reset();
                    NAckMsg.New.Reset();
                    link.Send(SendData, 0, SendData.Length);

                    // A slot without an ACK, or a caught send error, ends the whole method, so
                    // later slots and the RT packet are not sent in that pass.
                    if (!AckMsg.New.WaitOne(1000, false))
                    {
                        if (NAckMsg.New.WaitOne(1000, true))
                        {
                            mainForm.Log.Append(Properties.Resources.ProtocolErr_msg
                                + Properties.Resources.NACKreceived_msg, true);
                        }
                        else
                        {
                            mainForm.Log.Append(Properties.Resources.ProtocolErr_msg
                                + Properties.Resources.TimeoutErr_msg, true);
                        }

                        return;
                    }
                }
                catch (NullReferenceException)
                {
                    mainForm.Log.Append(Properties.Resources.NotSend_msg, true);
                    return;
                }
                catch (InvalidOperationException)
                {
                    mainForm.Log.Append(Properties.Resources.NotSend_msg, true);
                    return;
                }
                catch (LinkException)
                {
                    mainForm.Log.Append(Properties.Resources.NotSend_msg, true);
                    return;
                }
            }

            byte[] SendData1;
            // 66 bytes: two rotation digits and 64 text characters, as filled by MakeRTData.
            byte[] rtToSend = new byte[66];
            // RT uses a fixed rotation of 40 when there is text and RT is on, otherwise 0.
            if (rdstxt[0].InputFileText.Length > 0 && mainForm.Setting.Rt == true)
            {
                MakeRTData(ref rtToSend, 0, 40);
                DataToSend(out SendData1, rtToSend, Constants.RtCode, Constants.rtLine);
            }
            else
            {
                MakeRTData(ref rtToSend, 0, 0);
                DataToSend(out SendData1, rtToSend, Constants.RtCode, Constants.rtLine);
            }
            try
            {
                // Only the ACK is awaited here, for one second; a NACK is not told apart from
                // silence.
                AckMsg.New.Reset();
                link.Send(SendData1, 0, SendData1.Length);
                if (!AckMsg.New.WaitOne(1000, false))
                {
                    mainForm.Log.Append(Properties.Resources.ProtocolErr_msg + Properties.Resources.TimeoutErr_msg, true);
                    return;
                }
            }
            catch (Exception)
            {
                mainForm.Log.Append(Properties.Resources.NotSend_msg, true);
            }
        }

        //this is a method to send the input text to the rds without ack
        private void SendTextFile()
        {
            byte[] SendData;
            byte[] psnToSend;
            for (int index = 0; index < mainForm.Setting.Number_Of_Psn_Msg; index++)
            {
                // Built once per slot and reused for every RDS; MakePsnData overwrites all 11
                // bytes, so nothing carries over from one RDS to the next.
                psnToSend = new byte[11];

                for (int indexForRdsSend = 0; indexForRdsSend < mainForm.Setting.RDSs_to_send; indexForRdsSend++)
                {
                    if (rdstxt[indexForRdsSend].PsnList[index].Length > 0 &&
                        mainForm.Setting.Psn == true)
                    {
                        MakePsnData(ref psnToSend, indexForRdsSend, index, mainForm.Setting.Rotation);
                        DataToSend(out SendData, psnToSend, Constants.PsnPageCode,
                        (byte)(mainForm.Setting.Psn_Index + index));
                    }
                    else
                    {
                        MakePsnData(ref psnToSend, indexForRdsSend, index, 0);
                        DataToSend(out SendData, psnToSend, Constants.PsnPageCode,
                            (byte)(mainForm.Setting.Psn_Index + index));
                    }

                    // Each PSN packet is preceded by that RDS's own password, sent without waiting
                    // for a reply. If the password send fails, SendPassword logs it and this RDS's
                    // packet is skipped while the other RDSs go on.
                    if (SendPassword(rdstxt[indexForRdsSend].PassValName))
                    {
                        try
                        {
                            // A send error here stops the whole method, skipping the remaining
                            // RDSs and every RT packet.
                            link.Send(SendData, 0, SendData.Length);
                        }
                        catch (NullReferenceException)
                        {
                            mainForm.Log.Append(Properties.Resources.NotSend_msg, true);
                            return;
                        }
                        catch (InvalidOperationException)
                        {
                            mainForm.Log.Append(Properties.Resources.NotSend_msg, true);
                            return;
                        }
                        catch (LinkException)
                        {
                            mainForm.Log.Append(Properties.Resources.NotSend_msg, true);
                            return;
                        }
                    }
                }
            }

            byte[] SendData1;
            // Shared by all RDSs; MakeRTData fills all 66 bytes each time.
            byte[] rtToSend = new byte[66];
            for (int indexForRdsSend = 0; indexForRdsSend < mainForm.Setting.RDSs_to_send; indexForRdsSend++)
            {
                if (rdstxt[indexForRdsSend].InputFileText.Length > 0 && mainForm.Setting.Rt == true)
                {
                    MakeRTData(ref rtToSend, indexForRdsSend, 40);
                    DataToSend(out SendData1, rtToSend, Constants.RtCode, Constants.rtLine);
                }
                else
                {
                    MakeRTData(ref rtToSend, indexForRdsSend, 0);
                    DataToSend(out SendData1, rtToSend, Constants.RtCode, Constants.rtLine);
                }

                if (SendPassword(rdstxt[indexForRdsSend].PassValName))
                {
                    try
                    {
                        link.Send(SendData1, 0, SendData1.Length);
                    }
                    catch (Exception)
                    {
                        mainForm.Log.Append("Cannot send to the RDS!", true);
                        // An RT send error stops RT for the remaining RDSs; nothing else follows
                        // in this method.
                        break;
                    }
                }
            }
        }

        //this is a method to make the mux data packet contained the input Rds string (RT)
        private void MakeRTData(ref byte[] toSend, int rdsnr, int rotTime)
        {
            int index = 0;
            // rotTime must be in 0..99 to stay two decimal digits.
            toSend[index++] = (byte)(rotTime / 10 + Constants.Zero);
            // Two ASCII digits: rotTime 40 gives 0x34 followed by 0x30.
            toSend[index++] = (byte)(rotTime % 10 + Constants.Zero);

            // The text is padded with spaces to 64 characters and the first 64 encoded bytes are
            // copied, so longer text is cut at 64.
            byte[] temp = ByteEncoding.ASCII8.GetBytes(rdstxt[rdsnr].InputFileText.PadRight(64));

            for (int indexfortemp = 0; indexfortemp < 64; indexfortemp++)
            {
                toSend[index++] = temp[indexfortemp];
            }
        }

        //this is a method to make the mux data packet contained the input PSN string buy using the right RDSS
        private void MakePsnData(ref byte[] toSend, int rdsCount, int psnCount, int rotTime)
        {
            int index = 0;
            // 0x30 is 48, a multiple of 16, so the first byte works out to 0x30 plus Psn_Page mod
            // 16: page 2 gives 0x32, and page 18 also gives 0x32.
            int PsnRow = Constants.Zero + mainForm.Setting.Psn_Page;

            toSend[index++] = (byte)(PsnRow % 16 + Constants.Zero);
            // Two ASCII digits of rotTime, so rotTime must stay within 0..99 here as well.
            toSend[index++] = (byte)(rotTime / 10 + Constants.Zero);
            toSend[index++] = (byte)(rotTime % 10 + Constants.Zero);
            string tempPsn;
            // Longer names are cut to 8 characters and shorter ones padded with spaces, so exactly
            // 8 bytes follow.
            if (rdstxt[rdsCount].PsnList[psnCount].Length > 8)
                tempPsn = rdstxt[rdsCount].PsnList[psnCount].Remove(Constants.maxPsnStrLen);
            else
                tempPsn = rdstxt[rdsCount].PsnList[psnCount].PadRight(Constants.maxPsnStrLen);

            byte[] temp = ByteEncoding.ASCII8.GetBytes(tempPsn);

            for (int indexfortemp = 0; indexfortemp < Constants.maxPsnStrLen; indexfortemp++)
            {
                toSend[index++] = temp[indexfortemp];
            }

        }

        //reads the input file of each rds and extracts the fields; false when a file cannot be read
        private bool ReadSourceFiles()
        {
            for (int indexForRdsSend = 0; indexForRdsSend < mainForm.Setting.RDSs_to_send; indexForRdsSend++)
            {
                // The path is taken from the settings again on every read, so a path changed in
                // setup takes effect at the next read.
                rdstxt[indexForRdsSend].FilePath = mainForm.Setting.SourceFiles[indexForRdsSend].Path;

                try
                {
                    rdstxt[indexForRdsSend].ReadTxtAndCreateStringToSend();
                }
                catch (Exception exception)
                {
                    // The RDS number in the message counts from 1.
                    string rdsNumber = String.Format(Properties.Resources.RdsFileNotRead_1_msg + "{0}" + Properties.Resources.RdsFileNotRead_2_msg, (indexForRdsSend + 1).ToString());
                    mainForm.Log.Append(rdsNumber + exception.Message, true);
                    MessageBox.Show(rdsNumber + exception.Message, "ERROR", MessageBoxButtons.OK,
                                     MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);

                    // A failed read closes the link and returns false, which ends the worker.
                    CloseLink();
                    return false;
                }

                if (rdstxt[indexForRdsSend].ScrollEngaged)
                {
                    rdstxt[indexForRdsSend].MakePsn();
                }
            }

            return true;
        }

        //this is a method to read the input text file that calls the other functions to create the correct data to send 
        private void ReadTxtAndSendToRDS()
        {
            DateTime lastTimer = DateTime.Now;
            TimeSpan diffTimer;

            //Each time that the task start: Read the input file and extract the fields.
            if (!ReadSourceFiles()) return;

            // WaitOne returns true as soon as Close sets CloseThread; otherwise it times out after
            // CloseTimeout, 1000 ms, so a pass runs about once a second plus the time spent
            // sending.
            while (CloseThread.WaitOne(Constants.CloseTimeout,false) == false)
            {
                //Every x time: Read the input file and extract the fields
                diffTimer = DateTime.Now - lastTimer;
                // Read_Interval is compared in milliseconds: with 5000, the files are read again
                // about every fifth pass.
                if (diffTimer.TotalMilliseconds >= mainForm.Setting.Read_Interval)
                {
                    lastTimer = DateTime.Now;
                    if (!ReadSourceFiles()) return;
                }

                //Send the text to the RDS both reset his time.
                if (mainForm.Setting.Satellite == true)
                {
                    // Satellite mode sends to every RDS, each packet after that RDS's password,
                    // and waits for no ACK.
                    SendTextFile();
                }
                else
                {
                    // Otherwise the password must be acknowledged before the text of rdstxt[0]
                    // goes out; if it is not, the pass only updates the scroll text.
                    if (SendPasswordWithAck())
                        SendTextFileWithAck();
                }

                // The scroll text always follows the first RDS.
                WriteTextToScroll(rdstxt[0].NrOfFields);
            }
        }

        // status message receive
        private class IncomingMessage
        {
            public string Value;
            /// <summary>
            /// An AutoResetEvent releases one waiting thread per Set and then clears itself, so
            /// each reply wakes at most one wait.
            /// </summary>
            public AutoResetEvent New = new AutoResetEvent(false);
        }
    }
}
