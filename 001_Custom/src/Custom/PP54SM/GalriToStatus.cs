namespace Custom.PP54SM
{
    /// <summary>
    /// Obtiene el estado actual
    /// </summary>
    public partial class GalriToStatus
    {
        #region  ------------------- CONSTRUCTOR --------------------------

        /// <summary>
        /// Wraps a raw status reply without copying or checking it; the buffer must hold at least
        /// 12 bytes, because the highest index read is 11, and a shorter or null array makes the
        /// flag getters throw rather than the constructor.
        /// </summary>
        public GalriToStatus(byte[] status)
        {
            // The array is stored by reference, so if the caller reuses the same buffer for the
            // next reply, every flag read afterwards reflects the new bytes, not the reply this
            // object was built from.
            this.Status = status;
        }

        #endregion

        #region -------------------- PROPIEDADES ---------------------------

        /// <summary>
        /// obtuve status
        /// </summary>
       private byte[] Status { get; set; }

        /// <summary>
        /// CPU ocioso S1 (libre) 
        /// </summary>
        public bool IDLE_STATE { get { return (this.Status[2] & 0x01) != 0; } }

        /// <summary>
        /// Punzonado habilitado  
        /// </summary>
        public bool READ_TICKET_EN { get { return (this.Status[2] & 0x02) != 0; } }

        /// <summary>
        /// Comando en proceso 
        /// </summary>
        public bool COMMAND_IN_PROGRESS { get { return (this.Status[2] & 0x04) != 0; } }

        /// <summary>
        /// Alarma en proceso  
        /// </summary>
        public bool ALARM_IN_PROGRESS { get { return (this.Status[2] & 0x08) != 0; } }

        /// <summary>
        /// Script en proceso 
        /// </summary>
        public bool SCRIPT_IN_PROGRESS { get { return (this.Status[2] & (1<<4)) != 0; } }

        /// <summary>
        /// Motor de cinta feeder en funcionamiento 
        /// </summary>
        public bool FEED_1_EN { get { return (this.Status[2] & (0x20)) != 0; } }

        /// <summary>
        /// Motor de cinta secundario en funcionamiento  
        /// </summary>
        public bool FEED_2_EN { get { return (this.Status[2] & (1 << 6)) != 0; } }

        /// <summary>
        /// Recuperación automática de atasco en proceso  
        /// </summary>
        public bool JAM_RECOVERED { get { return (this.Status[2] & (1 << 7)) != 0; } }

        /// <summary>
        /// Byte 3 carries one bit per motor, from bit 0 upward; there is no M5 flag, so M6 sits on
        /// bit 4 and M7 on bit 5, and bits 6 and 7 of this byte are not exposed.
        /// </summary>
        public bool MOTOR_M1 { get { return (this.Status[3] & (1)) != 0; } }

        /// <summary>
        /// Bit 1 of byte 3; with a byte value of 0x03, both M1 and M2 read as true.
        /// </summary>
        public bool MOTOR_M2 { get { return (this.Status[3] & (1 << 1)) != 0; } }

        /// <summary>
        /// Bit 2 of byte 3.
        /// </summary>
        public bool MOTOR_M3 { get { return (this.Status[3] & (1 << 2)) != 0; } }

        /// <summary>
        /// Bit 3 of byte 3; the next motor flag skips to M6 on bit 4.
        /// </summary>
        public bool MOTOR_M4 { get { return (this.Status[3] & (1 << 3)) != 0; } }

        /// <summary>
        /// Bit 4 of byte 3, the position that follows M4 because no M5 flag is defined.
        /// </summary>
        public bool MOTOR_M6 { get { return (this.Status[3] & (1 << 4)) != 0; } }

        /// <summary>
        /// Bit 5 of byte 3, the last motor bit read.
        /// </summary>
        public bool MOTOR_M7 { get { return (this.Status[3] & (1 << 5)) != 0; } }

        /// <summary>
        /// El sensor SENS1 esta ocupado 
        /// </summary>
        public bool TICKET_SENS_1 { get { return (this.Status[4] & (1)) != 0; } }

        /// <summary>
        /// El sensor SENS2 esta ocupado 
        /// </summary>
        public bool TICKET_SENS_2 { get { return (this.Status[4] & (1 << 1)) != 0; } }

        /// <summary>
        /// El sensor SENS3 esta ocupado 
        /// </summary>
        public bool TICKET_SENS_3 { get { return (this.Status[4] & (1 << 2)) != 0; } }

        /// <summary>
        /// El sensor SENS4 esta ocupado 
        /// </summary>
        public bool TICKET_SENS_4 { get { return (this.Status[4] & (1 << 3)) != 0; } }

        /// <summary>
        /// El sensor SENS5 esta ocupado 
        /// </summary>
        public bool TICKET_SENS_5 { get { return (this.Status[4] & (1 << 4)) != 0; } }

        /// <summary>
        /// El sensor SENS6 esta ocupado 
        /// </summary>
        public bool TICKET_SENS_6 { get { return (this.Status[4] & (1 << 5)) != 0; } }

        /// <summary>
        /// El sensor SENS7 esta ocupado 
        /// </summary>
        public bool TICKET_SENS_7 { get { return (this.Status[4] & (1 << 6)) != 0; } }

        /// <summary>
        /// El sensor SENS8 esta ocupado 
        /// </summary>
        public bool TICKET_SENS_8 { get { return (this.Status[4] & (1 << 7)) != 0; } }

        /// <summary>
        /// El sensor SENS9 esta ocupado 
        /// </summary>
        public bool TICKET_SENS_9 { get { return (this.Status[5] & 1) != 0; } }

        /// <summary>
        /// El sensor SENS10 esta ocupado 
        /// </summary>
        public bool TICKET_SENS_10 { get { return (this.Status[5] & (1 << 1)) != 0; } }

        /// <summary>
        /// El sensor SENS11 esta ocupado 
        /// </summary>
        public bool TICKET_SENS_11 { get { return (this.Status[5] & (1 << 2)) != 0; } }

        /// <summary>
        /// El sensor SENS12 esta ocupado 
        /// </summary>
        public bool TICKET_SENS_12 { get { return (this.Status[5] & (1 << 3)) != 0; } }

        /// <summary>
        /// El sensor SENS13 esta ocupado 
        /// </summary>
        public bool TICKET_SENS_13 { get { return (this.Status[5] & (1 << 4)) != 0; } }

        /// <summary>
        /// El sensor ADD Forceps FC1 están Down 1 
        /// </summary>
        public bool BASCULA_DOWN_FORC_1 { get { return (this.Status[5] & (1 << 5)) != 0; } }

        /// <summary>
        /// El sensor ADD Forceps FC2 están Down 2
        /// </summary>
        public bool COVER_PRES_FORC_2 { get { return (this.Status[5] & (1 << 6)) != 0; } }

        /// <summary>
        /// Ranura de ticket torre de parqueo vacía 1
        /// </summary>
        public bool TICKET_PARK_SLOT_1 { get { return (this.Status[5] & (1 << 7)) != 0; } }

        /// <summary>
        /// Ranura de ticket torre de parqueo vacía 2  
        /// </summary>
        public bool TICKET_PARK_SLOT_2 { get { return (this.Status[6] & 1) != 0; } }

        /// <summary>
        /// Byte 6 bit 1, read right after the second parking slot flag on bit 0 of the same byte.
        /// Bytes 0, 1 and 7 are never read, and byte 10 is used only up to bit 1; byte 11 is used
        /// only from bit 5 up.
        /// </summary>
        public bool TICKET_PARK_RFID_1 { get { return (this.Status[6] & (1 << 1)) != 0; } }

        /// <summary>
        /// Byte 6 bit 2; for example a byte 6 value of 0x06 sets both RFID flags and clears
        /// TICKET_PARK_SLOT_2. Every getter masks a single bit and compares with zero, so each flag
        /// is true whenever that bit is set, regardless of the other bits in the byte.
        /// </summary>
        public bool TICKET_PARK_RFID_2 { get { return (this.Status[6] & (1 << 2)) != 0; } }

        /// <summary>
        /// Papel no presente
        /// </summary>
        public bool PAPER_NOT_PRES { get { return (this.Status[8] & 1) != 0; } }

        /// <summary>
        /// Papel casi fin
        /// </summary>
        public bool NEAR_PAPER_END { get { return (this.Status[8] & (1 << 1)) != 0; } }

        /// <summary>
        /// Tapa abierta
        /// </summary>
        public bool COVER_OPEN { get { return (this.Status[8] & 4) != 0; } }

       /// <summary>
       /// Error en cabezal de impresión por alta temperatura
       /// </summary>
        public bool HEAD_TEMP_ERR { get { return (this.Status[8] & (1 << 3)) != 0; } }

        /// <summary>
        /// Error de recepción
        /// </summary>
        public bool RECEPTION_ERR { get { return (this.Status[8] & (1 << 4)) != 0; } }

        /// <summary>
        ///  Error alimentación 24V
        /// </summary>
        public bool POWER_ERR { get { return (this.Status[8] & (32)) != 0; } }

        /// <summary>
        ///  Error por comando inválido
        /// </summary>
        public bool COMMAND_ERR { get { return (this.Status[8] & (1 << 6)) != 0; } }

        /// <summary>
        /// Error de cuchilla
        /// </summary>
        public bool CUTTER_ERR { get { return (this.Status[8] & (1 << 7)) != 0; } }

        /// <summary>
        /// Error de cabezal
        /// </summary>
        public bool HEAD_ERR { get { return (this.Status[9] & 1) != 0; } }

        /// <summary>
        /// Error por falta de báscula 
        /// </summary>
        public bool BASCULA_ERR { get { return (this.Status[9] & (1 << 1)) != 0; } }

        /// <summary>
        /// Atasco en feeder
        /// </summary>
        public bool PAPER_JAM_FEEDER { get { return (this.Status[9] & (1 << 2)) != 0; } }

        /// <summary>
        /// Atasco en puerto de captura OTB2 
        /// </summary>
        public bool PAPER_JAM_OTB_2 { get { return (this.Status[9] & (1 << 3)) != 0; } }

        /// <summary>
        ///  Atasco en el puerto no. 1 de parqueo
        /// </summary>
        public bool PAPER_JAM_PARK_1 { get { return (this.Status[9] & (1 << 4)) != 0; } }

        /// <summary>
        /// Atasco en el puerto no. 2 de parqueo
        /// </summary>
        public bool PAPER_JAM_PARK_2 { get { return (this.Status[9] & (1 << 5)) != 0; } }

        /// <summary>
        /// Casi papel fin de feeder
        /// </summary>
        public bool NEAR_PAPER_END_FEED { get { return (this.Status[9] & (1 << 6)) != 0; } }

        /// <summary>
        /// Atasco en el puerto no. 1 de feeder
        /// </summary>
        public bool PAPER_JAM_FEED_1 { get { return (this.Status[9] & (1 << 7)) != 0; } }

        /// <summary>
        /// Atasco en el puerto no. 2 de feeder
        /// </summary>
        public bool PAPER_JAM_FEED_2 { get { return (this.Status[10] & 1) != 0; } }

        /// <summary>
        /// Punzonado último ticket
        /// </summary>
        public bool LAST_TICKET { get { return (this.Status[10] & (1 << 1)) != 0; } }

        /// <summary>
        /// Error  de punzonado RAM
        /// </summary>
        public bool RAM_ERR { get { return (this.Status[11] & (1 << 5)) != 0; } }

        /// <summary>
        /// Error de punzonado en memoria externa
        /// </summary>
        public bool EXT_MEMORY_ERR { get { return (this.Status[11] & (1 << 6)) != 0; } }

        /// <summary>
        /// Error de punzonado en FPGA
        /// </summary>
        public bool FPGA_ERR { get { return (this.Status[11] & (1 << 7)) != 0; } }

        #endregion
    }
}
