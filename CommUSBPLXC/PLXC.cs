using System;

using CommUSBPLXC;

namespace CommUSBPLXC
{
    /// <summary>
    /// Exemple d'utilisation de cdtusb.dll avec C#
    /// </summary>
    public partial class PLXC : IDisposable
    {
       private byte[] m_RawData8;			// Image RAW 8bits
       private byte[] m_RawData16;			// Image RAW 16bits
       private byte[] m_DataRGB;
       private int m_ArraySize;
       private int m_RawDataSize;
       private bool m_bTraiteRGB = false;

        /// <summary>
        /// Numero de série de la caméra (6 ou 8 octets)
        /// </summary>
       public string m_SerialNumber;

       private int m_MaxCamera;
       private int m_SelectedCamera;

       private uint m_CurExpTime;
       private byte m_FrameSpeed;
       private uint m_ExpTime;
       private uint m_AnalogGain; 
       private byte m_BlackLevel;
       private int m_width;
       private int m_height;
       private int m_bDataWidth;
       private uint m_AEMinGain;
       private ushort m_RoiVOff;
       private ushort m_RoiHOff;
       private ushort m_RoiWidth;
       private ushort m_RoiHeight;
       
       private int m_CropWidth;
        private int m_CropHeight;
        private int m_CropStartX;
        private int m_CropStartY;

        private byte m_Resolution;
       
        private uint m_BufferSize;
        private uint m_USBBlockSize;
        private uint m_LongExpTime;

        /// <summary>
        /// Initialisation du capteur CMV2000 en mode SXGA
        /// </summary>
        /// <param name="resolution">ignoré</param>
        /// <returns>false en cas d'échec</returns>
        public  bool InitCamera(byte resolution)
        {
            // The null check comes first so that opening the link is never tried without a device
            // object. Any open result of 0 aborts the init.
            if (Module1.bg == null || Module1.bg.cdtusbcpp_open_comm(1) == 0)
                return false;

            SetVideoResolution(resolution);

            // The sensor is set up after the resolution so that it sees the current dimensions. A
            // failure returns before exposure, gain or black level are written.
            if (!InitSensor(resolution))
                return false;

            // Setting the current time one below the requested one makes UpdateExpTime see a
            // change, so both exposure registers are always written during init. With m_ExpTime at
            // 0 the subtraction wraps to uint.MaxValue, which still differs.
            this.m_CurExpTime = this.m_ExpTime-1;
            UpdateExpTime();
            
            this.SetAnalogGain((UInt16)m_AnalogGain);
            byte BlackLevel = m_BlackLevel;

            if (Module1.bg != null)
                Module1.bg.cdtusbcpp_set_perifio(2, BlackLevel);

            m_BlackLevel = BlackLevel;
            
            Module1.Sleep(200);

            return true;
            
        }


        /// <summary>
        /// Sélection du mode SXGA 25Hz (1) ou image découpée 523Hz (2)
        /// </summary>
        /// <param name="speed">1 ou 2</param>
        public void SetFrameSpeed(byte speed)
        {

            if (speed == 1)
            {
                if (Module1.bg != null)
                {
                    // Register 48 selects the pixel clock: 1 for speed 1, 0 otherwise. Register 54
                    // gets 0x20 in both modes.
                    Module1.bg.cdtusbcpp_set_perifio(48, 1);	//pixel clock speed bit
                    Module1.bg.cdtusbcpp_set_perifio(54, 0x20); //synchro's speed bit

                    // Register 0x15 is written last in both branches so that the new speed
                    // settings take effect together.
                    Module1.bg.cdtusbcpp_set_perifio(0x15, 0x1);	//set updated bit
                }
                m_AEMinGain = 232;
                m_FrameSpeed = 1;

                // SetDataWide also reprograms the isochronous transfer from m_width and m_height,
                // so the resolution must already be set for the sizes to be right.
                SetDataWide(1);
            }
            else
            {
                if (Module1.bg != null)
                {
                    Module1.bg.cdtusbcpp_set_perifio(48, 0);	//pixel clock speed bit
                    Module1.bg.cdtusbcpp_set_perifio(54, 0x20); //synchro's speed bit

                    //set updated bit
                    Module1.bg.cdtusbcpp_set_perifio(0x15, 0x1);
                }

                m_AEMinGain = 287;

                m_FrameSpeed = 2;

                SetDataWide(0);
            }
            UInt16 NewAnalogGain;
            UInt16 value;

            // This only raises the gain to the minimum for the chosen speed and never lowers it. A
            // gain already above 232 or 287 is left as it is.
            UInt32 minGain = m_AEMinGain;
            if (m_AnalogGain < minGain)
            {
                value = (UInt16)minGain;
                NewAnalogGain = (UInt16)((value < 1023) ? value : 1023); //rail
                if (Module1.bg != null)
                    Module1.bg.cdtusbcpp_set_perifio(1, NewAnalogGain);
                m_AnalogGain = NewAnalogGain;
            }
        }

        /// <summary>
        /// Renvoie la lenteur actuelle
        /// </summary>
        /// <returns>1 ou 2</returns>
        public byte GetFrameSpeed()
        {
            return m_FrameSpeed;
        }

        /// <summary>
        /// Ecriture registre du generateur video
        /// </summary>
        /// <param name="reg"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public int bFX2WriteSensor(uint reg, uint value)
        {
            if (Module1.bg != null)
                return Module1.bg.cdtusbcpp_set_perifio((byte)reg, value);
            return 0;
        }


        /// <summary>
        /// Lecture registre du generateur video
        /// </summary>
        /// <param name="reg"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public unsafe bool bFX2ReadSensor(uint reg, uint* value)
        {
            *value = 0;
            return false;
        }

        /// <summary>
        /// Selection des 8 bits LSB sur les lignes de donnees
        /// </summary>
        /// <param name="bWordWidth"> 0, 8bits, 1 : 10 bits left shifted </param>
        public void SetDataWide(int bWordWidth)
        {
            int bBlockWidth = 1;
            m_bDataWidth = bWordWidth;
            if (Module1.bg != null)
            {
                Module1.bg.cdtusbcpp_set_data_wide(bWordWidth);
                if (m_bDataWidth == 0)
                    bBlockWidth = 1;
                else
                    bBlockWidth = 2;
                // In 16-bit mode each pixel takes two bytes per row. For example, 640 * 2 = 1280
                // bytes per row over 513 rows.
                Module1.bg.cdtusbcpp_SetupIsochTransfer((uint)(m_width * bBlockWidth), (uint)m_height);
            }
        }

        /// <summary>
        /// Renvoi le mode desactive (0) ou active (1 = 10 bits)
        /// </summary>
        /// <returns></returns>
        public int GetDataWide()
        {
            return m_bDataWidth;
        }

        /// <summary>
        /// Réglage du gain
        /// </summary>
        /// <param name="Gain">Gain de 0 à 1023</param>
        public void SetAnalogGain(UInt16 Gain)
        {
            UInt16 NewAnalogGain;
            // Gains above 1023 are clamped to 1023, and the clamped value is the one stored.
            NewAnalogGain = (UInt16)((Gain < 1023) ? Gain : 1023); //rail
            if (Module1.bg != null)
                Module1.bg.cdtusbcpp_set_perifio(1, NewAnalogGain);
            m_AnalogGain = NewAnalogGain;
        }

        /// <summary>
        /// Sélection de la resolution 640x513 fixe car pas d'amélioration en 1280x1023 (QuadSXGA)
        /// </summary>
        /// <param name="mode">0 ignoré</param>
        public void SetVideoResolution(byte mode)
        {
            if (mode == 0)
            {
                // The crop is 640x480 starting at row 20, and ImageProcess uses the crop rather
                // than the full 513 rows.
                m_width = 640;	//We have 640 pixel clock pulses per row
                m_height = 513;	//and 513 rows
                m_CropWidth = 640;
                m_CropHeight = 480;
                m_CropStartX = 0;
                m_CropStartY = 20;	//Used by image processing
            }

            int width = m_width;
            // Only mode 0 sets the dimensions. Any other mode reuses the previous width and
            // height, which are zero before the first mode 0 call. At 640x513 the buffer is 328320
            // bytes and a USB block is 163840.
            this.m_BufferSize = (uint)(m_height * width);
            this.m_USBBlockSize = (uint)(width * 256);
            this.m_Resolution = mode;


        }


        /// <summary>
        /// Réglage du temps d'expositin, si l'on souhaite le definir
        /// </summary>
        /// <param name="Lines">en jusqu'à 65535 périodes trame</param>
        public void SetExpTime(uint Lines)
        {
            m_ExpTime = Lines;
        }

        /// <summary>
        /// Réglage du temps d'exposition large
        /// </summary>
        /// <param name="ExpTime">temps en unité de 4 lignes</param>
        public void SetLongExpTime(UInt32 ExpTime)
        {
            UInt32 LongExp;
            UInt32 temp;

           temp = ExpTime;
            // Values above 4095 are clamped to 4095 both in the register and in m_LongExpTime.
            LongExp = (4095 < temp) ? 4095 : temp;
            m_LongExpTime = LongExp;
            if (Module1.bg != null)
                Module1.bg.cdtusbcpp_set_perifio(98, LongExp+4096);
        }

        /// <summary>
        /// Met à jour le temps d'exposition actuel
        /// </summary>
        public void UpdateExpTime()
        {
            UInt32 LongExpTime;
            UInt32 temp;

            temp = m_ExpTime;

            // Registers are written only when the requested time changed since the last update.
            // Calling this repeatedly with the same value sends nothing.
            if (temp != m_CurExpTime)
            {
                m_CurExpTime = temp;

                if (Module1.bg != null)
                    Module1.bg.cdtusbcpp_set_perifio(99, (526u - (UInt16)(temp % 525)) * 4096u); //minor exp time

                // The long part counts whole blocks of 525 lines and is clamped to 4095. For
                // example, 262 lines gives 0, so register 98 gets 4096, while 1100 lines gives 2
                // with a remainder of 50.
                temp = m_CurExpTime / 525;
                LongExpTime = (4095 < temp) ? 4095 : temp;

                
                m_LongExpTime = LongExpTime;
                if (Module1.bg != null)
                    Module1.bg.cdtusbcpp_set_perifio(98, LongExpTime + 4096); //armer les 4096 lignes du mode long dans la cam
            }
        }

        /// <summary>
        /// Reglage des parametres par defaut du capteur
        /// </summary>
        public void LoadDefaultParameter()
        {
            //////////default usb cam settings/////////////
            m_ExpTime = 262;
            // These defaults only set fields; nothing reaches the camera until InitCamera or the
            // setters run.
            m_LongExpTime = 0;
            m_AnalogGain = 180;
            m_FrameSpeed = 0x2;
            m_bDataWidth = 1;
            m_BlackLevel = 0;
        }

        /// <summary>
        /// Initialisation de progammes de la camera
        /// </summary>
        /// <param name="bInit">True/false pour initialisation</param>
        /// <returns>status 0 en cas d'échec</returns>
        public int InitUSB(int bInit)
        {
            if (Module1.bg != null)
                return Module1.bg.cdtusbcpp_open_comm(bInit);
            return 0;
        }

        /// <summary>
        /// Renvoi le temps d'exposition programmé
        /// </summary>
        /// <returns></returns>
        public uint GetExpTime()
        {
            return m_ExpTime;
        }

        /// <summary>
        /// Renvoi le temps de trame actuel (fonction du mode)
        /// </summary>
        /// <returns></returns>
        public uint GetRowTime()
        {
            // The row time is 65 in every mode except speed 2, where it is 32. A speed of 0
            // therefore reports 65.
            if (m_FrameSpeed != 2) 
                return 65;
            else 
                return 32;

        }

        /// <summary>
        /// Arret du capteur pour protéger l'éléctronique
        /// </summary>
        public void SensorPowerDown()
        {
            if (Module1.bg != null)
                Module1.bg.cdtusbcpp_set_perifio(0, 3);	//power down
        }

        /// <summary>
        /// Fermeture du canal isochrone en mode réduit
        /// </summary>
        public void CancelLongExpTime()
        {
            SetVideoResolution(m_Resolution);
            // Data width, and with it the transfer setup, is reapplied only when the sensor init
            // succeeds.
            if (InitSensor(m_Resolution)) 
            {
                SetDataWide(m_bDataWidth);
            }
        }

        
        /// <summary>
        /// Tri des données images, non impémenté mais doit être utilisé
        /// si l'on souhaite utilise une carte a capture.
        /// la carte cmv video possede sa propre insertion des données vidéo
        /// </summary>
        /// <param name="pRaw"></param>
        /// <param name="pBmp24"></param>
        /// <param name="nWidth"></param>
        /// <param name="nHeight"></param>
        public unsafe void ImageProcess(byte* pRaw, byte* pBmp24, int nWidth, int nHeight)
        {
            byte* pData;			//Pointer to raw data in image buffer
            byte* pRow;			//Start of the current source row
            int spanY;
            byte* pDest;			//Where we are writing to
            int i, j;
            int width;
            int height;
            int bCopyAll;

            // Compaction happens only in 16-bit mode; otherwise the buffer is left unchanged. It
            // runs in place and keeps the first byte of each 2-byte pixel. The write pointer never
            // passes the read pointer, so no source byte is overwritten before it is read.
            bCopyAll = m_bDataWidth;

            pDest = pRaw;
            // Sizes come from the crop fields, not from nWidth and nHeight. The source row stride
            // is the crop width times 2.
            width = m_CropWidth;
            height = m_CropHeight;

            if (bCopyAll == 1)
            { //16bits
                pRow = pRaw + m_CropStartY * width * 2;
                pData = pRow;

                // The guards before each do/while keep a zero or negative size from running the
                // loop body once.
                if (0 < height)
                {
                    spanY = width * 2;
                    i = height;
                    do
                    {
                        if (0 < width)
                        {
                            j = width;
                            do
                            {
                                *pDest = *pData;
                                pDest = pDest + 1;
                                pData = pData + 2;
                                j--;
                            } while (j > 0);
                       }
                        // The next source row is taken from the row start rather than from pData,
                        // so the stride stays fixed at width * 2 bytes.
                        pRow = spanY + pRow;
                        pData = pRow;
                        i--;
                    } while (i > 0);

                }                
            }
            
        }

        /// <summary>
        /// Ouverture du canal vidéo
        /// </summary>
        public void OpenVideo()
        {
            Module1.bg.cdtusbcpp_open_video();
        }


        /// <summary>
        /// Fermeture du canal vidéo
        /// </summary>
        public void CloseVideo()
        {
            Module1.bg.cdtusbcpp_close_video();
        }

        /// <summary>
        /// Reglage noir
        /// </summary>
        /// <returns></returns>
        public byte GetBlackLevel()
        {
            return m_BlackLevel;
        }

        public void SetBlackLevel(byte BlackLevel)
        {
            if (Module1.bg != null)
                Module1.bg.cdtusbcpp_set_perifio(2, BlackLevel);
            m_BlackLevel = BlackLevel;
        }


        /// <summary>
        /// Détection de la caméra en fournissant le numero d'index de scan
        /// </summary>
        /// <param name="n">index</param>
        /// <returns>numéro de série de la caméra. Si le NS est vide ("") la caméra est détectée mais n'est pas en mode ESDS
        /// mais la caméra est détectée si elle existe</returns>
        public string DetecteCamera(int n)
        {
            string serialNumberString = "";
            // Detection uses its own Cdtusb object selected by index, separate from Module1.bg. It
            // also overwrites m_SerialNumber as a side effect.
            Cdtusb pComm = new Cdtusb();

            pComm.cdtusbcpp_set_device((byte)n);

            if (1 == pComm.cdtusbcpp_open_comm(1))
            {
                Console.Write("CommUSB PLAC, Détection caméra ");
                Console.WriteLine(n + " : OK");
                ChGReadSN(pComm); //lecture du numéro de série
                Console.Write("Serial : ");
                Console.WriteLine(m_SerialNumber);
                serialNumberString = m_SerialNumber;
            }
            // The channel is closed whether or not the open succeeded. On failure the method
            // returns an empty string.
            pComm.cdtusbcpp_open_comm(0); //fermeture du canal        
            Module1.Sleep(20);

            return serialNumberString;

        }

        public byte[] RawData8 { get => m_RawData8; set => m_RawData8 = value; }
        public byte[] RawData16 { get => m_RawData16; set => m_RawData16 = value; }
        public byte[] DataRGB { get => m_DataRGB; set => m_DataRGB = value; }
        public int ArraySize { get => m_ArraySize; set => m_ArraySize = value; }
        public int RawDataSize { get => m_RawDataSize; set => m_RawDataSize = value; }
        public bool TraiteRGB { get => m_bTraiteRGB; set => m_bTraiteRGB = value; }
        public int MaxCamera { get => m_MaxCamera; set => m_MaxCamera = value; }
        public int SelectedCamera { get => m_SelectedCamera; set => m_SelectedCamera = value; }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
